/*
 * Drive the string table editor, its two dialogs and the carrier control through Dialogs, whose
 * steps answer each modal form and message box in the order listed. Each test checks what the
 * forms end up holding, and the dialog tests also check the message texts shown. The table
 * dialog's grid has a heading on row 1, then one row per string in name order, with the name in
 * column 1 and the text in column 2, so body row SelectedY 0 is grid row 2.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Library;
using Xunit;

#endregion



namespace Library.Tests {
	/// <summary>
	/// The editor, the two dialogs and the carrier control
	/// </summary>
	public class DialogTests {

		[Fact]
		public void Editor_returns_the_edited_copy_on_OK() {

			// The original holds two strings; its count is checked at the end to show that the
			// editor worked on a copy.
			StringTable table = new StringTable("<StringTable><B Text=\"b\" /><C Text=\"c\" /></StringTable>");
			List<string> shown = new List<string>();

			object result = null;
			new Dialogs()
				.On<FormStringTable>(form => {
					CtrlLedger grid = Dialogs.Grid(form);
					// Row 1 is the heading, so B and its text sit on row 2 and C on row 3.
					shown.AddRange(new string[] { grid[1, 1], grid[1, 2], grid[2, 2], grid[1, 3] });
					Dialogs.Call(form, "MenuAdd");
				})
				.On<FormString>(form => {
					form.TheName = "A";
					form.TheText = "a";
					form.AcceptButton.PerformClick();
				})
				.On<FormStringTable>(form => form.AcceptButton.PerformClick())
				.Run(() => result = new StringTableEditor().EditValue(null, null, table));

			Assert.Equal(new string[] { "Name", "B", "b", "C" }, shown);
			// A is sorted ahead of B and C, although it was added last.
			Assert.Equal("<StringTable><A Text=\"a\" /><B Text=\"b\" /><C Text=\"c\" /></StringTable>", ((StringTable)result).Markup);
			Assert.Equal(2, table.Count);
		}



		[Fact]
		public void Editor_Cancel_asks_then_keeps_the_original() {

			StringTable table = new StringTable("<StringTable><B Text=\"b\" /></StringTable>");

			object result = null;
			Dialogs dialogs = new Dialogs()
				.On<FormStringTable>(form => {
					// Clearing the form's table makes a change, so each Cancel asks first; the
					// first No keeps the dialog open for the second Cancel.
					form.Table.Clear();
					form.CancelButton.PerformClick();
				})
				.Answer("No")
				.On<FormStringTable>(form => form.CancelButton.PerformClick())
				.Answer("Yes");
			dialogs.Run(() => result = new StringTableEditor().EditValue(null, null, table));

			// Yes on the second question returns the very object passed in, which the cleared copy
			// never touched.
			Assert.Same(table, result);
			Assert.Equal(1, table.Count);
			Assert.Equal(new string[] { "Discard all changes?", "Discard all changes?" }, dialogs.Messages);
		}



		[Fact]
		public void Table_dialog_refuses_a_taken_name_renames_edits_and_deletes() {

			FormStringTable table = new FormStringTable();
			table.Table = new StringTable("<StringTable><A Text=\"a\" /><B Text=\"b\" /></StringTable>");
			string kept = null;

			Dialogs dialogs = new Dialogs()
				.On<FormStringTable>(form => Dialogs.Call(form, "MenuAdd"))
				.On<FormString>(form => {
					form.TheName = "B";
					form.TheText = "new";
					form.AcceptButton.PerformClick();
				})
				.Answer("OK")
				.On<FormString>(form => {
					kept = form.TheName + " " + form.TheText;
					form.CancelButton.PerformClick();
				})
				// Edit A under a new name
				.On<FormStringTable>(form => {
					Dialogs.Grid(form).SelectedY = 0;
					Dialogs.Call(form, "MenuEdit");
				})
				.On<FormString>(form => {
					form.TheName = "Z";
					form.AcceptButton.PerformClick();
				})
				// Edit B under its own name, now first
				.On<FormStringTable>(form => {
					// Renaming A to Z moves it behind B, so index 0 now selects B.
					Dialogs.Grid(form).SelectedY = 0;
					Dialogs.Call(form, "MenuEdit");
				})
				.On<FormString>(form => {
					form.TheText = "changed";
					form.AcceptButton.PerformClick();
				})
				.On<FormStringTable>(form => {
					Assert.Equal("<StringTable><B Text=\"changed\" /><Z Text=\"a\" /></StringTable>", form.Table.Markup);
					// SelectedY 1 is Z, so Z is the string the delete removes.
					Dialogs.Grid(form).SelectedY = 1;
					Dialogs.Call(form, "MenuDelete");
				})
				.Answer("Yes")
				.On<FormStringTable>(form => form.AcceptButton.PerformClick());
			dialogs.Run(() => table.ShowDialog());

			Assert.Equal("B new", kept);
			Assert.Equal("<StringTable><B Text=\"changed\" /></StringTable>", table.Table.Markup);
			Assert.Equal(new string[] { "Duplicate name.", "Delete the selected string?" }, dialogs.Messages);
		}



		[Fact]
		public void String_dialog_stays_open_on_an_empty_or_invalid_name() {

			FormString dialog = new FormString();
			DialogResult result = DialogResult.None;

			Dialogs dialogs = new Dialogs()
				.On<FormString>(form => form.AcceptButton.PerformClick())
				.Answer("OK")
				.On<FormString>(form => {
					form.TheName = "2nd";
					form.AcceptButton.PerformClick();
				})
				.Answer("OK")
				.On<FormString>(form => {
					form.TheName = " Title ";
					form.AcceptButton.PerformClick();
				});
			dialogs.Run(() => result = dialog.ShowDialog());

			Assert.Equal(DialogResult.OK, result);
			// The name is kept with its surrounding spaces trimmed.
			Assert.Equal("Title", dialog.TheName);
			Assert.Equal(new string[] { "Enter the name.", "Invalid name." }, dialogs.Messages);
		}



		[Fact]
		public void Carrier_paints_the_count_of_its_new_table() {

			CtrlStringTable control = new CtrlStringTable();
			control.Size = new Size(80, 24);

			Bitmap before = new Bitmap(80, 24);
			control.DrawToBitmap(before, new Rectangle(0, 0, 80, 24));
			control.Table = new StringTable("<StringTable><A Text=\"a\" /></StringTable>");
			Bitmap after = new Bitmap(80, 24);
			control.DrawToBitmap(after, new Rectangle(0, 0, 80, 24));

			// "String 0" became "String 1", over a fill that is green near the bottom
			bool differs = false;
			for(int x=0; x<80; x++) {
				for(int y=0; y<24; y++) {
					differs |= before.GetPixel(x, y) != after.GetPixel(x, y);
				}
			}
			Assert.True(differs);
			// The pixel near the bottom middle samples the fill rather than the text.
			Color fill = after.GetPixel(40, 21);
			Assert.True(fill.G > fill.R && fill.G > fill.B);
		}
	}
}
