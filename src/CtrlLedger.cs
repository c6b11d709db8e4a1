#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion



namespace Library {
	/// <summary>
	/// How a press of the mouse selects
	/// </summary>
	public enum LedgerAutoSelect {
		Auto,
		Row
	}



	/// <summary>
	/// Which lines are drawn between the cells
	/// </summary>
	public enum LedgerGridLines {
		None
	}



	/// <summary>
	/// A grid of text cells, addressed [column, row] from 1, with fixed heading and
	/// footnote rows and a selectable body row.
	/// </summary>
	public class CtrlLedger : ScrollableControl {

		/// <summary>
		/// One cell's text and the font it is drawn in
		/// </summary>
		private class Cell {
			public string	Text;
			public Font		Font;
		}

		private const TextFormatFlags	flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

		private Dictionary<Point,Cell>	cells;
		private List<int>				widths;
		private List<int>				heights;
		private int						selectedY;
		private bool					suspended;
		private Point					bring;



		public CtrlLedger() {
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
			cells = new Dictionary<Point,Cell>();
			widths = new List<int>();
			heights = new List<int>();
			selectedY = -1;
			FontName = DefaultFont.Name;
			FontSize = DefaultFont.Height;
		}



		/// <summary>
		/// How a press of the mouse selects; either value selects the body row pressed
		/// </summary>
		public LedgerAutoSelect AutoSelect { get; set; }

		/// <summary>
		/// Scroll bar across when the cells are wider than the control
		/// </summary>
		public bool CanScrollH { get; set; }

		/// <summary>
		/// Scroll bar down when the cells are taller than the control
		/// </summary>
		public bool CanScrollV { get; set; }

		/// <summary>
		/// Horizontal alignment of the text in a cell (0 = left)
		/// </summary>
		public int CellAlignX { get; set; }

		/// <summary>
		/// Vertical alignment of the text in a cell (0 = top)
		/// </summary>
		public int CellAlignY { get; set; }

		/// <summary>
		/// Draw the heading and the selected row with a gradient
		/// </summary>
		public bool Effects { get; set; }

		/// <summary>
		/// Font family of the cells set from now on
		/// </summary>
		public string FontName { get; set; }

		/// <summary>
		/// Font height in pixels of the cells set from now on
		/// </summary>
		public int FontSize { get; set; }

		/// <summary>
		/// Bold font for the cells set from now on
		/// </summary>
		public bool FontBold { get; set; }

		/// <summary>
		/// Italic font for the cells set from now on
		/// </summary>
		public bool FontItalic { get; set; }

		/// <summary>
		/// Underlined font for the cells set from now on
		/// </summary>
		public bool FontUnder { get; set; }

		/// <summary>
		/// Number of rows kept at the bottom
		/// </summary>
		public int FootnoteSize { get; set; }

		/// <summary>
		/// Lines between the cells
		/// </summary>
		public LedgerGridLines GridLines { get; set; }

		/// <summary>
		/// Number of rows kept at the top
		/// </summary>
		public int HeadingSize { get; set; }

		/// <summary>
		/// Highlight the cell under the mouse
		/// </summary>
		public bool HotTracking { get; set; }

		/// <summary>
		/// Selected column
		/// </summary>
		public int SelectedX { get; set; }

		/// <summary>
		/// Show tips over the cells
		/// </summary>
		public bool TipActive { get; set; }

		/// <summary>
		/// Paint the background with visual styles
		/// </summary>
		public bool UseVisualStyleBackColor { get; set; }



		/// <summary>
		/// Selected body row, counted from 0 below the heading, or -1 for none
		/// </summary>
		public int SelectedY {
			get { return selectedY; }
			set {
				selectedY = value;
				Repaint();
			}
		}



		/// <summary>
		/// Text of a cell; setting it uses the current font and grows the grid to hold it
		/// </summary>
		/// <param name="x">Column, from 1</param>
		/// <param name="y">Row, from 1</param>
		public string this[int x, int y] {

			get {
				Cell cell;
				return cells.TryGetValue(new Point(x, y), out cell) ? cell.Text : null;
			}

			set {

				FontStyle style = FontStyle.Regular;
				if(FontBold) style |= FontStyle.Bold;
				if(FontItalic) style |= FontStyle.Italic;
				if(FontUnder) style |= FontStyle.Underline;

				Cell cell = new Cell();
				cell.Text = value;
				// FontSize is the font's height in pixels, so the em size is scaled by the family's
				// line spacing
				FontFamily family = new Font(FontName, FontSize, style, GraphicsUnit.Pixel).FontFamily;
				cell.Font = new Font(family, FontSize * family.GetEmHeight(style) / (float)family.GetLineSpacing(style), style, GraphicsUnit.Pixel);
				cells[new Point(x, y)] = cell;

				Grow(x, y);
				Repaint();
			}
		}



		/// <summary>
		/// Set a column's width
		/// </summary>
		public void XSize(int x, int pixels) {
			Grow(x, 0);
			widths[x-1] = pixels;
			Repaint();
		}



		/// <summary>
		/// Set a row's height
		/// </summary>
		public void YSize(int y, int pixels) {
			Grow(0, y);
			heights[y-1] = pixels;
			Repaint();
		}



		/// <summary>
		/// Width the widest text of a column needs, each in its own font
		/// </summary>
		public int XAuto(int x) {

			int w = 0;

			foreach(KeyValuePair<Point,Cell> pair in cells) {
				if(pair.Key.X == x) {
					w = Math.Max(w, TextRenderer.MeasureText(pair.Value.Text, pair.Value.Font, Size.Empty, flags).Width);
				}
			}

			return w;
		}



		/// <summary>
		/// Remove every cell, size and the selection
		/// </summary>
		public void Reset() {
			cells.Clear();
			widths.Clear();
			heights.Clear();
			SelectedY = -1;
		}



		/// <summary>
		/// Stop painting and layout until Resume
		/// </summary>
		public void Suspend() {
			suspended = true;
		}



		/// <summary>
		/// Set the scroll range, scroll to the cell asked for by BringIntoView, and repaint
		/// </summary>
		public void Resume() {

			suspended = false;
			AutoScrollMinSize = new Size(
				CanScrollH ? Sum(widths, 0, widths.Count) : 0,
				CanScrollV ? Sum(heights, 0, heights.Count) : 0);

			if(bring.Y != 0) {

				// Scrolled positions count up from 0 here; the body shows below the heading
				// and above the footnote
				int sx = -AutoScrollPosition.X;
				int sy = -AutoScrollPosition.Y;
				int left = Sum(widths, 0, bring.X-1);
				int right = left + widths[bring.X-1];
				int top = Sum(heights, 0, bring.Y-1) - Sum(heights, 0, HeadingSize);
				int bottom = top + heights[bring.Y-1];
				// LargeChange is the size in view, where Mono lays the scroll bars over the client area
				int width = HorizontalScroll.Visible ? HorizontalScroll.LargeChange : ClientSize.Width;
				int height = VerticalScroll.Visible ? VerticalScroll.LargeChange : ClientSize.Height;
				int body = height - Sum(heights, 0, HeadingSize) - Sum(heights, heights.Count - FootnoteSize, FootnoteSize);

				if(right > sx + width) sx = right - width;
				if(left < sx) sx = left;
				if(bottom > sy + body) sy = bottom - body;
				if(top < sy) sy = top;

				AutoScrollPosition = new Point(sx, sy);
				bring = Point.Empty;
			}

			Invalidate();
		}



		/// <summary>
		/// Scroll so that a cell is in view below the heading
		/// </summary>
		/// <param name="x">Column, from 1</param>
		/// <param name="y">Row, from 1</param>
		public void BringIntoView(int x, int y) {
			bring = new Point(x, y);
			if(!suspended) Resume();
		}



		/// <summary>
		/// Find the cell under a client point
		/// </summary>
		/// <param name="mx">Client x</param>
		/// <param name="my">Client y</param>
		/// <param name="x">Column, from 1, or 0 for none</param>
		/// <param name="y">Row, from 1, or 0 for none</param>
		public void HitTest(int mx, int my, ref int x, ref int y) {

			x = 0;
			y = 0;

			for(int c=1, left=AutoScrollPosition.X; c<=widths.Count; left+=widths[c-1], c++) {
				if(mx >= left && mx < left + widths[c-1]) x = c;
			}

			// Body rows count only where they show, between the heading and the footnote
			int top = Sum(heights, 0, HeadingSize);
			int end = ClientSize.Height - Sum(heights, heights.Count - FootnoteSize, FootnoteSize);

			for(int r=1; r<=heights.Count; r++) {
				int row = RowTop(r);
				if(my >= row && my < row + heights[r-1] && (IsFixed(r) || (my >= top && my < end))) y = r;
			}
		}



		/// <summary>
		/// Add columns and rows up to x and y, each at the control's font height
		/// </summary>
		private void Grow(int x, int y) {
			while(widths.Count < x) widths.Add(Font.Height);
			while(heights.Count < y) heights.Add(Font.Height);
		}



		/// <summary>
		/// True for the heading and footnote rows
		/// </summary>
		private bool IsFixed(int y) {
			return y <= HeadingSize || y > heights.Count - FootnoteSize;
		}



		/// <summary>
		/// Client y of a row's top; the body scrolls, the heading and footnote stay
		/// </summary>
		private int RowTop(int y) {

			int top = Sum(heights, 0, y-1);

			if(y > heights.Count - FootnoteSize) {
				top += ClientSize.Height - Sum(heights, 0, heights.Count);
			}
			else if(y > HeadingSize) {
				top += AutoScrollPosition.Y;
			}

			return top;
		}



		/// <summary>
		/// Total of count sizes from index from, of those there are
		/// </summary>
		private static int Sum(List<int> sizes, int from, int count) {

			int total = 0;

			for(int i=Math.Max(from, 0); i<Math.Min(from+count, sizes.Count); i++) {
				total += sizes[i];
			}

			return total;
		}



		/// <summary>
		/// Repaint unless suspended
		/// </summary>
		private void Repaint() {
			if(!suspended) Invalidate();
		}



		/// <summary>
		/// Select the body row under a left or right press before MouseDown is raised
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e) {

			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right) {

				int x = 0;
				int y = 0;
				HitTest(e.X, e.Y, ref x, ref y);

				if(y != 0 && !IsFixed(y)) {
					SelectedY = y - HeadingSize - 1;
				}
			}

			base.OnMouseDown(e);
		}



		/// <summary>
		/// The heading stays in place, so a scroll repaints everything
		/// </summary>
		protected override void OnScroll(ScrollEventArgs se) {
			base.OnScroll(se);
			Invalidate();
		}



		/// <summary>
		/// Draw the body rows, then the heading and footnote rows over them
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {

			base.OnPaint(e);

			if(suspended) return;

			for(int pass=0; pass<2; pass++) {

				for(int r=1; r<=heights.Count; r++) {

					bool fixedRow = IsFixed(r);

					if(fixedRow != (pass == 1)) continue;

					Rectangle rect = new Rectangle(0, RowTop(r), ClientSize.Width, heights[r-1]);

					if(!rect.IntersectsWith(e.ClipRectangle)) continue;

					// Heading and footnote on the control colour, the selected row highlighted
					Color fore = ForeColor;

					if(fixedRow || r == selectedY + HeadingSize + 1) {

						Color back = fixedRow ? SystemColors.Control : SystemColors.Highlight;
						fore = fixedRow ? SystemColors.ControlText : SystemColors.HighlightText;

						// The gradient runs from a lighter tint at the top to the full colour, opaque so
						// that the heading hides the body scrolled under it
						Brush brush = Effects
							? (Brush)new LinearGradientBrush(rect, ControlPaint.Light(back), back, LinearGradientMode.Vertical)
							: new SolidBrush(back);
						e.Graphics.FillRectangle(brush, rect);
						brush.Dispose();
					}

					for(int c=1, left=AutoScrollPosition.X; c<=widths.Count; left+=widths[c-1], c++) {

						Cell cell;

						if(cells.TryGetValue(new Point(c, r), out cell)) {
							TextRenderer.DrawText(e.Graphics, cell.Text, cell.Font,
								new Rectangle(left, rect.Y, widths[c-1], rect.Height), fore, flags);
						}
					}
				}
			}
		}
	}
}
