/*
 * Edits a StringTable through a CtrlLedger grid, one row per name and string pair. Callers may
 * replace Table after construction, since Load renders whatever it holds. A right-click menu or a
 * double-click on a row leads to DoAdd, DoEdit or DoDelete. Each of these uses FormString for
 * input, changes Table at once, and then rebuilds the whole grid with ShowTable, passing the table
 * index to select. Cancel closes only after the user confirms.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Library
{
	/// <summary>
	/// Provides data editing.
	/// </summary>

	public class FormStringTable : Form
	{
		private IContainer components;
		private Button PushCancel;
		private Button PushOK;
		private CtrlLedger GridTable;

		/// <summary>
		/// The table.
		/// </summary>

		public StringTable Table;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if ( disposing
			&& ( components != null )
			)
			{
				components.Dispose ();
			}

			base.Dispose ( disposing );
			return;
		}

		/// <summary>
		/// Required method for Designer support- do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PushCancel = new Button ();
			this.PushOK = new Button ();
			this.GridTable = new CtrlLedger ();

			this.SuspendLayout ();
			// 
			// PushCancel
			// 
			this.PushCancel.Anchor = AnchorStyles.Bottom;
			this.PushCancel.DialogResult
				= DialogResult.Cancel;
			this.PushCancel.Location = new Point (200, 140);
			this.PushCancel.Name = "PushCancel";
			this.PushCancel.Size = new Size (75, 23);
			this.PushCancel.TabIndex = 4;
			this.PushCancel.Text = "Cancel";
			this.PushCancel.UseVisualStyleBackColor = true;
			// 
			// PushOK
			// 
			this.PushOK.Anchor = AnchorStyles.Bottom;
			this.PushOK.DialogResult
				= DialogResult.OK;
			this.PushOK.Location = new Point (120, 140);
			this.PushOK.Name = "PushOK";
			this.PushOK.Size = new Size (75, 23);
			this.PushOK.TabIndex = 3;
			this.PushOK.Text = "OK";
			this.PushOK.UseVisualStyleBackColor = true;
			// 
			// GridTable
			// 
			this.GridTable.Anchor
				= AnchorStyles.Top |
				AnchorStyles.Bottom |
				AnchorStyles.Left |
				AnchorStyles.Right;
			this.GridTable.AutoSelect
				= LedgerAutoSelect.Auto;
			this.GridTable.CanScrollH = true;
			this.GridTable.CanScrollV = true;
			this.GridTable.CellAlignX = 0;
			this.GridTable.CellAlignY = 0;
			this.GridTable.Effects = false;
			this.GridTable.Font = new Font (
				"Microsoft Sans Serif",
				12F,
				FontStyle.Regular,
				GraphicsUnit.Point,
				0 );
			this.GridTable.FootnoteSize = 0;
			this.GridTable.GridLines
				= LedgerGridLines.None;
			this.GridTable.HeadingSize = 0;
			this.GridTable.HotTracking = false;
			this.GridTable.Location = new Point (4, 4);
			this.GridTable.Name = "GridTable";
			this.GridTable.SelectedX = -1;
			this.GridTable.SelectedY = -1;
			this.GridTable.Size = new Size (384, 132);
			this.GridTable.TabIndex = 5;
			this.GridTable.TabStop = false;
			this.GridTable.TipActive = false;
			this.GridTable.UseVisualStyleBackColor = false;
			this.GridTable.DoubleClick += new
				EventHandler (
					this.GridTable_DoubleClick );
			this.GridTable.MouseDown += new
				MouseEventHandler (
					this.GridTable_MouseDown );
			// 
			// FormStringTable
			// 
			this.AcceptButton = this.PushOK;			
			this.AutoScaleMode = AutoScaleMode.None;
			this.CancelButton = this.PushCancel;
			this.ClientSize = new Size (392, 166);
			this.ControlBox = false;
			this.Controls.Add (this.GridTable);
			this.Controls.Add (this.PushCancel);
			this.Controls.Add (this.PushOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size (320, 160);
			this.Name = "FormStringTable";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition
				= FormStartPosition.CenterParent;
			this.Text = "String Table";
			this.Load += new
				EventHandler (
					this.FormStringTable_Load );
			this.FormClosing += new
				FormClosingEventHandler (
					this.FormStringTable_FormClosing );
			this.ResumeLayout ( false );
		}

		/// <summary>
		/// Construct a new instance.
		/// </summary>

		public FormStringTable ()
		{
			InitializeComponent ();
			// An empty table is created here so that Load and ShowTable always have one.
			this.Table = new StringTable ();
		}

		private void FormStringTable_Load (
			object sender,
			EventArgs e
		)
		{
			// The first entry is selected, or -1 (no selection) when the table is empty.
			int index = 0;

			if ( this.Table.Count == 0 )
			{
				index = -1;
			}

			this.ShowTable ( index );
			return;
		}

		private void FormStringTable_FormClosing (
			object sender,
			FormClosingEventArgs e
		)
		{
			// Only a Cancel close asks for confirmation; answering No keeps the form open.
			if ( this.DialogResult == DialogResult.Cancel )
			{
				if ( MessageBox.Show (
					this,
					"Discard all changes?",
					"Confirm",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question )
					== DialogResult.No )
				{
					e.Cancel = true;
				}
			}

			return;
		}

		void GridTable_MouseDown (
			object sender,
			MouseEventArgs e
		)
		{
			// The menu is rebuilt on every right-click, so Edit and Delete follow the current
			// selection; SelectedY of -1 disables both.
			if ( e.Button == System.Windows.Forms.MouseButtons.Right )
			{
				ContextMenuStrip menuStrip = new ContextMenuStrip ();
				ToolStripMenuItem itemAdd = new ToolStripMenuItem ( "Add" );
				itemAdd.Click += new EventHandler ( this.MenuAdd );
				ToolStripMenuItem itemEdit = new ToolStripMenuItem ( "Edit" );
				itemEdit.Click += new EventHandler ( this.MenuEdit );
				ToolStripMenuItem itemDelete = new ToolStripMenuItem ( "Delete" );
				itemDelete.Click += new EventHandler ( this.MenuDelete );

				if ( this.GridTable.SelectedY == -1 )
				{
					itemEdit.Enabled = false;
					itemDelete.Enabled = false;
				}

				menuStrip.Items.Add ( itemAdd );
				menuStrip.Items.Add ( itemEdit );
				menuStrip.Items.Add ( itemDelete );

				// The cursor position is converted to form client coordinates because the menu is
				// shown relative to this form.
				Point point = this.PointToClient ( Cursor.Position );
				menuStrip.Show ( this, point );
			}
		}

		void GridTable_DoubleClick ( object sender, EventArgs e )
		{
			Point point = Cursor.Position;
			// Subtracting the grid's screen origin from the cursor gives grid-relative coordinates
			// for HitTest; only a non-zero row result opens the editor.
			Point origin = this.GridTable.PointToScreen ( Point.Empty );

			int mx = point.X - origin.X;
			int my = point.Y - origin.Y;
			int hitx = 0;
			int hity = 0;
			this.GridTable.HitTest ( mx, my, ref hitx, ref hity );

			if ( hity != 0 )
			{
				this.DoEdit ();
			}

			return;
		}

		void MenuAdd ( object sender, EventArgs e )
		{
			this.DoAdd ();
			return;
		}

		void MenuEdit ( object sender, EventArgs e )
		{
			this.DoEdit ();
			return;
		}

		void MenuDelete ( object sender, EventArgs e )
		{
			this.DoDelete ();
			return;
		}

		private void DoAdd ()
		{
			// One FormString is reused across retries, so after the duplicate warning the dialog
			// reopens with the entered values.
			FormString form = new FormString ();

			while ( true )
			{
				if ( form.ShowDialog () != DialogResult.OK )
				{
					break;
				}

				string newName = form.TheName;
				string newText = form.TheText;

				int have = this.Table.IndexOf ( newName );

				if ( have == -1 )
				{
					this.Table.Add ( newName, newText );
					// The new entry is found again with IndexOf rather than assumed to be last, so
					// the selection lands on it.
					this.ShowTable ( this.Table.IndexOf ( newName ) );
					break;
				}

				MessageBox.Show (
					this,
					"Duplicate name.",
					"Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning );
			}

			form.Dispose ();
			return;
		}

		private void DoEdit ()
		{
			int index = this.GridTable.SelectedY;

			if ( index != -1 )
			{
				string name = this.Table.GetName ( index );
				string text = this.Table.GetText ( index );

				FormString form = new FormString ();
				form.TheName = name;
				form.TheText = text;

				while ( true )
				{
					if ( form.ShowDialog () != DialogResult.OK )
					{
						break;
					}

					string newName = form.TheName;
					string newText = form.TheText;

					int have = Table.IndexOf ( newName );

					// If IndexOf returns -1 the name is new: the old entry is removed and the
					// renamed pair added, for example renaming "a" at 0 to "b" removes "a" and
					// adds "b".
					if ( have == -1 )
					{
						// New name

						this.Table.RemoveAt ( index );
						this.Table.Add ( newName, newText );
						this.ShowTable ( this.Table.IndexOf ( newName ) );
						break;
					}

					// The name still belongs to the edited entry, so only its text is replaced in
					// place.
					if ( have == index )
					{
						// Same name

						this.Table[newName] = newText;
						this.ShowTable ( index );
						break;
					}

					// Any other index means the name belongs to another entry, so the loop reopens
					// the dialog.
					MessageBox.Show (
						this,
						"Duplicate name.",
						"Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning );
				}

				form.Dispose ();
			}

			return;
		}

		private void DoDelete ()
		{
			int index = this.GridTable.SelectedY;

			if ( index != -1 )
			{
				if ( MessageBox.Show (
					this,
					"Delete the selected string?",
					"Confirm",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question )
					== DialogResult.Yes )
				{
					// After a deletion the selection goes back to the first entry, or -1 when none
					// are left.
					Table.RemoveAt ( index );

					int show = 0;

					if ( Table.Count == 0 )
					{
						show = -1;
					}

					ShowTable ( show );
				}
			}

			return;
		}

		private void ShowTable ( int index )
		{
			// The grid is cleared and rebuilt from Table each time, with drawing suspended until
			// Resume.
			GridTable.Suspend ();
			GridTable.Reset ();

			GridTable.CanScrollV = true;
			GridTable.CanScrollH = true;
			GridTable.AutoSelect = LedgerAutoSelect.Row;
			GridTable.HotTracking = false;
			GridTable.TipActive = false;

			GridTable.Effects = true;

			GridTable.HeadingSize = 1;

			GridTable.FontName
				= GridTable.Font.Name;
			// The heading uses a bold font 1.25 times the grid font: with 12 point this gives
			// (int)15, and the heading row height is 15*120/100 = 18.
			GridTable.FontSize
				= (int) ( GridTable.Font.Size * 1.25F );
			GridTable.FontBold = true;
			GridTable.FontItalic = false;
			GridTable.FontUnder = false;

			GridTable.YSize ( 1, GridTable.FontSize * 120 / 100 );

			GridTable.CellAlignX = 0;
			GridTable[1, 1] = "Name";
			GridTable[2, 1] = "String";

			GridTable.FontName
				= GridTable.Font.Name;
			GridTable.FontSize
				= (int) GridTable.Font.Size;
			GridTable.FontBold = false;
			GridTable.FontItalic = false;
			GridTable.FontUnder = false;

			int count = this.Table.Count;

			for ( int look = 0; look < count; look++ )
			{
				// Data rows start below the heading, so with HeadingSize 1 entry 0 goes in grid
				// row 2; body rows are 12*120/100 = 14 high.
				int yy = GridTable.HeadingSize + 1 + look;
				GridTable.YSize ( yy, GridTable.FontSize * 120 / 100 );

				GridTable.CellAlignX = 0;
				GridTable[1, yy] = this.Table.GetName ( look );
				GridTable[2, yy] = this.Table.GetText ( look );
			}

			// Each column is auto-sized to its content plus the font size as padding, 12 for the
			// 12 point font.
			GridTable.XSize ( 1, GridTable.XAuto ( 1 )
				+ (int) GridTable.Font.Size );
			GridTable.XSize ( 2, GridTable.XAuto ( 2 )
				+ (int) GridTable.Font.Size );

			// SelectedY holds the table index, while BringIntoView is given the grid row, which is
			// offset by the heading.
			GridTable.SelectedY = index;

			if ( index != -1 )
			{
				GridTable.BringIntoView (
					1, GridTable.HeadingSize + 1 + index );
			}

			GridTable.Resume ();
			return;
		}
	}
}
