#region Using directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

#endregion



namespace Library {
	/// <summary>
	/// This control is used to hold a string table.
	/// This control is for design-time use, and is not visible (when
	/// viewed inside a dialog).
	/// </summary>
	public class CtrlStringTable : Control {

		private Color			color;
		private StringTable	table;



		public CtrlStringTable() {
			base.Text = string.Empty;
			base.TabStop = false;
			// Starts hidden and out of the tab order, since it only carries a table.
			base.Visible = false;
			base.Paint += new PaintEventHandler(this.Control_Paint);
			color = Color.Green;
			table = new StringTable();
		}



		/// <summary>
		/// Accesses the property this control is representing
		/// </summary>
		[Editor(typeof(StringTableEditor),typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public StringTable Table {
			get { return table; }
			set {
				// Repaint so the shown count follows the new table. Painting reads table.Count, so
				// the table must not be null.
				table = value;
				Invalidate();
			}
		}


		/// <summary>
		/// Draw the control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Control_Paint(Object sender, PaintEventArgs e) {

			// Border rectangle, inset 1 pixel from control
			Rectangle r = new Rectangle(0,0,Width-1,Height-1);

			// Set the corners to be rounded
			int rad = 3;

			// Set up rounded rectangle path
			GraphicsPath RoundRectangle = new GraphicsPath();
			RoundRectangle.StartFigure();
			// Each arc sits in a 6x6 box (rad*2) and sweeps 90 degrees from 180, 270, 0 and then
			// 90. This gives corners top-left, top-right, bottom-right, bottom-left, joined by
			// straight edges. Example: a 50x20 control gives r of 49x19, and the top-right box
			// starts at x=43.
			RoundRectangle.AddArc(r.X,r.Y,rad*2,rad*2,180,90); //corner1
			RoundRectangle.AddArc(r.X+r.Width-(rad*2),r.Y,rad*2,rad*2,270,90); //corner2
			RoundRectangle.AddArc(r.X+r.Width-(rad*2),r.Y+r.Height-(rad*2),rad*2,rad*2,0,90); //corner3
			RoundRectangle.AddArc(r.X,r.Y+r.Height-(rad*2),rad*2,rad*2,90,90);  //corner4
			// Adds the left edge from the bottom-left arc back to the start.
			RoundRectangle.CloseFigure();

			// Set up description string
			string s = "String " + table.Count.ToString();

			// Draw gradient fill
			Brush brush = new LinearGradientBrush(r,
				Color.FromArgb(0,color),
				Color.FromArgb(96,color),
				LinearGradientMode.Vertical);
			// The fill fades from fully transparent at the top to alpha 96 at the bottom.
			e.Graphics.FillPath(brush,RoundRectangle);
			brush.Dispose();

			// Draw border
			Pen pen = new Pen(Color.FromArgb(192,color));
			// The border is drawn after the fill, at alpha 192, so it stays visible over the
			// gradient.
			e.Graphics.DrawPath(pen,RoundRectangle);
			pen.Dispose();
			RoundRectangle.Dispose();

			// Text color
			brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlText));

			// Write control's text at top left corner
			e.Graphics.DrawString(s,this.Font,brush,0,0); // note - draws at top left corner of ctrl

			// Done
			brush.Dispose();
		}
	}
}
