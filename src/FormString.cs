/*
 * Shows a small modal dialog for entering one name and its string. Callers set TheName and TheText
 * before ShowDialog and read them back after an OK result. Closing with OK runs checks in
 * FormClosing, and the dialog stays open until the name is non-empty and passes
 * StringTable.IsNameValid. Cancel closes it with no checks.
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

	public class FormString : Form
	{
		private IContainer components;
		private Button PushCancel;
		private Button PushOK;

		private Label LabelName;
		private TextBox TextName;
		private TextBox TextText;
		private Label LabelText;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing
		)
		{
			// Only managed components are released when disposing; the base form still disposes
			// its own controls either way.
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
		private void InitializeComponent ()
		{
			this.PushCancel = new Button ();
			this.PushOK = new Button ();

			this.LabelName = new Label ();
			this.TextName = new TextBox ();
			this.TextText = new TextBox ();
			this.LabelText = new Label ();

			// Layout is suspended while the child controls are positioned, then resumed at the end
			// so the layout pass runs once.
			this.SuspendLayout ();
			// 
			// PushCancel
			// 
			this.PushCancel.DialogResult
				= DialogResult.Cancel;
			// Positions are fixed pixels: the buttons sit at 188 and 268 on the second row, under
			// the wide String box.
			this.PushCancel.Location = new Point (268, 40);
			this.PushCancel.Name = "PushCancel";
			this.PushCancel.Size = new Size (75, 23);
			this.PushCancel.TabIndex = 5;
			this.PushCancel.Text = "Cancel";
			this.PushCancel.UseVisualStyleBackColor = true;
			// 
			// PushOK
			// 
			this.PushOK.DialogResult
				= DialogResult.OK;
			this.PushOK.Location = new Point (188, 40);
			this.PushOK.Name = "PushOK";
			this.PushOK.Size = new Size (75, 23);
			this.PushOK.TabIndex = 4;
			this.PushOK.Text = "OK";
			this.PushOK.UseVisualStyleBackColor = true;
			// 
			// LabelName
			// 
			this.LabelName.Location = new Point (8, 12);
			this.LabelName.Name = "LabelName";
			this.LabelName.Size = new Size (36, 16);
			this.LabelName.TabIndex = 0;
			this.LabelName.Text = "Name";
			// 
			// TextName
			// 
			this.TextName.Location = new Point (44, 8);
			this.TextName.Name = "TextName";
			this.TextName.Size = new Size (100, 20);
			this.TextName.TabIndex = 1;
			// 
			// TextText
			// 
			this.TextText.Location = new Point (188, 8);
			this.TextText.Name = "TextText";
			this.TextText.Size = new Size (332, 20);
			this.TextText.TabIndex = 3;
			// 
			// LabelText
			// 
			this.LabelText.Location = new Point (152, 12);
			this.LabelText.Name = "LabelText";
			this.LabelText.Size = new Size (36, 16);
			this.LabelText.TabIndex = 2;
			this.LabelText.Text = "String";
			// 
			// FormString
			// 
			this.AcceptButton = this.PushOK;			
			// With scaling turned off, the hard-coded pixel layout is kept at every system font
			// size.
			this.AutoScaleMode = AutoScaleMode.None;
			// Escape presses PushCancel, so the form closes with DialogResult.Cancel and
			// FormClosing skips validation.
			this.CancelButton = this.PushCancel;
			this.ClientSize = new Size (526, 68);
			this.ControlBox = false;
			this.Controls.Add (this.TextText);
			this.Controls.Add (this.LabelText);
			this.Controls.Add (this.TextName);
			this.Controls.Add (this.LabelName);
			this.Controls.Add (this.PushCancel);
			this.Controls.Add (this.PushOK);
			this.FormBorderStyle
				= FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormString";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition
				= FormStartPosition.CenterParent;
			this.Text = "String";
			// Validation is hooked to FormClosing rather than the OK click, because setting
			// e.Cancel there keeps the dialog open with what the user typed.
			this.FormClosing += new
				FormClosingEventHandler (
					this.FormString_FormClosing );
			this.ResumeLayout ( false );
			this.PerformLayout ();
		}

		/// <summary>
		/// Construct a new instance.
		/// </summary>

		public FormString ()
		{
			InitializeComponent ();
			return;
		}

		/// <summary>
		/// Gets or sets the identifying name.
		/// </summary>

		public string TheName
		{
			get
			{
				// The name is trimmed on read, so "  " comes back as an empty string and fails the
				// empty check; TheText is returned untrimmed.
				return TextName.Text.Trim ();
			}

			set
			{
				TextName.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the text.
		/// </summary>

		public string TheText
		{
			get
			{
				return TextText.Text;
			}

			set
			{
				TextText.Text = value;
			}
		}

		private void FormString_FormClosing (
			object sender,
			FormClosingEventArgs e
		)
		{
			// Only an OK close is checked; any other DialogResult lets the form close whatever the
			// fields contain.
			if ( DialogResult == DialogResult.OK )
			{
				string name = this.TheName;

				if ( name.Length == 0 )
				{
					MessageBox.Show (
						this,
						"Enter the name.",
						"Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning );

					// Cancelling the close keeps the dialog open, and the early return skips the
					// IsNameValid check and its second message.
					e.Cancel = true;
					return;
				}

				// The trimmed name is passed, so surrounding spaces never reach IsNameValid.
				if ( StringTable.IsNameValid ( name ) == false )
				{
					MessageBox.Show (
						this,
						"Invalid name.",
						"Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning );

					e.Cancel = true;
				}
			}
			
			return;
		}
	}
}
