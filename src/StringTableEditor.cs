/*
 * Edits a StringTable at design time through a modal dialog; the dialog works on a clone, which
 * replaces the value only when closed with OK.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;

#endregion



namespace Library {
	/// <summary>
	/// UI design editor for a StringTable
	/// </summary>
	public class StringTableEditor : UITypeEditor {


		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		}


		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {

			if(value is StringTable) {
				FormStringTable f = new FormStringTable();
				// The form gets a copy, so the original table is not shared with the dialog and
				// stays unchanged on Cancel.
				f.Table = ((StringTable)value).Clone();
				if(f.ShowDialog() == DialogResult.OK) value = f.Table;
				f.Dispose();
			}

			return value;
		}
	}
}
