#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Library;

#endregion



namespace Example {
	/// <summary>
	/// Does the forms designer's part: a CtrlStringTable shown beside a property grid that edits it
	/// </summary>
	public static class Program {

		[STAThread]
		public static void Main() {

			Form form = new Form();
			form.Text = "Example";
			form.ClientSize = new Size(480, 360);

			// The designer shows a control whatever its Visible
			CtrlStringTable control = new CtrlStringTable();
			control.Location = new Point(8, 8);
			control.Size = new Size(120, 40);
			control.Visible = true;

			PropertyGrid grid = new PropertyGrid();
			grid.Location = new Point(136, 8);
			grid.Size = new Size(336, 344);
			grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			grid.SelectedObject = control;

			form.Controls.Add(control);
			form.Controls.Add(grid);
			Application.Run(form);
		}
	}
}
