#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Library;
using Xunit;

#endregion



namespace Library.Tests {
	/// <summary>
	/// The grid that FormStringTable shows the table in
	/// </summary>
	public class LedgerTests {

		/// <summary>
		/// A ledger whose mouse presses a test can make
		/// </summary>
		private class Ledger : CtrlLedger {
			public void Press(MouseButtons button, int x, int y) {
				OnMouseDown(new MouseEventArgs(button, 1, x, y, 0));
			}
		}



		/// <summary>
		/// A 100x50 ledger with one heading row and ten body rows, each 10 high, in two 40 wide
		/// columns
		/// </summary>
		private static Ledger Grid() {

			Ledger grid = new Ledger();
			grid.Size = new Size(100, 50);
			grid.CreateControl();
			grid.Suspend();
			grid.HeadingSize = 1;
			grid.CanScrollV = true;

			for(int y=1; y<=11; y++) {
				grid[1, y] = "Name" + y;
				grid[2, y] = "Text" + y;
				grid.YSize(y, 10);
			}

			grid.XSize(1, 40);
			grid.XSize(2, 40);
			grid.Resume();
			return grid;
		}



		private static Point Hit(CtrlLedger grid, int mx, int my) {
			int x = 0;
			int y = 0;
			grid.HitTest(mx, my, ref x, ref y);
			return new Point(x, y);
		}



		[Fact]
		public void HitTest_keeps_the_heading_fixed_over_the_scrolled_body() {

			Ledger grid = Grid();
			Assert.Equal(new Point(2, 3), Hit(grid, 45, 25));

			// The last row is brought up to the bottom, so the body scrolls by 60
			grid.BringIntoView(1, 11);
			Assert.Equal(new Point(1, 1), Hit(grid, 5, 5));
			Assert.Equal(new Point(2, 8), Hit(grid, 45, 12));
			Assert.Equal(new Point(1, 11), Hit(grid, 5, 45));
			Assert.Equal(new Point(0, 11), Hit(grid, 90, 45));
		}



		[Fact]
		public void A_press_selects_a_body_row_before_MouseDown_but_not_the_heading() {

			Ledger grid = Grid();
			int seen = -2;
			grid.MouseDown += (sender, e) => seen = grid.SelectedY;

			grid.Press(MouseButtons.Right, 5, 5);
			Assert.Equal(-1, seen);

			grid.Press(MouseButtons.Right, 45, 25);
			Assert.Equal(1, seen);

			grid.Press(MouseButtons.Left, 5, 45);
			Assert.Equal(3, seen);
		}



		[Fact]
		public void XAuto_measures_the_widest_text_in_its_own_font() {

			Ledger grid = Grid();
			grid.Reset();
			grid[1, 1] = "i";
			grid[1, 2] = "WWWW";
			grid[3, 1] = "WWWW";
			grid.FontSize *= 2;
			grid[2, 1] = "WWWW";

			Assert.Equal(grid.XAuto(3), grid.XAuto(1));
			Assert.True(grid.XAuto(2) > grid.XAuto(1));
			Assert.Equal(0, grid.XAuto(4));
		}



		[Fact]
		public void Reset_removes_cells_sizes_and_the_selection() {

			Ledger grid = Grid();
			grid.SelectedY = 2;
			grid.Reset();

			Assert.Null(grid[1, 1]);
			Assert.Equal(0, grid.XAuto(1));
			Assert.Equal(Point.Empty, Hit(grid, 5, 5));
			Assert.Equal(-1, grid.SelectedY);
		}
	}
}
