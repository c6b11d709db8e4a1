/*
 * Check StringTable in code, as markup and through its type converter. Strings are kept sorted by
 * name, so index 0 is the alphabetically first name. Bad names and indexes throw plain Exceptions
 * whose messages are matched by fragment, and the markup setter merges into the table rather than
 * replacing it.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Library;
using Xunit;

#endregion



namespace Library.Tests {
	/// <summary>
	/// The table in code, as markup, and through its type converter
	/// </summary>
	public class StringTableTests {

		[Fact]
		public void Table_keeps_named_strings_in_name_order() {

			StringTable t = new StringTable();
			t.Add("Title", "Hello");
			// Setting an unknown name adds it, setting a known name replaces its text, and setting
			// an index changes the text at that position, here Body, which sorts before Title.
			t["Body"] = "Text";
			t["Title"] = "Hi";
			t[0] = "Words";

			Assert.Equal(2, t.Count);
			Assert.Equal("Body", t.GetName(0));
			Assert.Equal("Words", t.GetText(0));
			Assert.Equal("Hi", t[1]);
			Assert.Equal(1, t.IndexOf("Title"));
			Assert.Equal(-1, t.IndexOf("Other"));
			Assert.True(t.Exists("Body"));

			// The clone is independent, so emptying t leaves Title in copy; RemoveAt(0) then
			// removes Title, the only entry left.
			StringTable copy = t.Clone();
			t.Remove("Body");
			t.RemoveAt(0);
			Assert.Equal(0, t.Count);
			Assert.Equal("Hi", copy["Title"]);

			copy.Clear();
			Assert.False(copy.Exists("Title"));
		}



		[Fact]
		public void Names_start_with_a_letter_or_underscore_then_may_hold_digits() {
			Assert.True(StringTable.IsNameValid("Title_2"));
			Assert.True(StringTable.IsNameValid("_a"));
			Assert.False(StringTable.IsNameValid("2nd"));
			Assert.False(StringTable.IsNameValid("a-b"));
			Assert.False(StringTable.IsNameValid(""));
		}



		[Fact]
		public void Bad_names_and_indexes_throw() {

			StringTable t = new StringTable();
			t.Add("A", "a");

			// Assert.Throws needs exactly Exception, not a subclass; the count check at the end
			// shows that no failing call changed the table.
			Assert.Contains("Invalid name", Assert.Throws<Exception>(() => t.Add("2nd", "x")).Message);
			Assert.Contains("Invalid name", Assert.Throws<Exception>(() => t["a-b"] = "x").Message);
			Assert.Contains("Duplicate name", Assert.Throws<Exception>(() => t.Add("A", "x")).Message);
			Assert.Contains("not found", Assert.Throws<Exception>(() => t["B"]).Message);
			Assert.Contains("not found", Assert.Throws<Exception>(() => t.Remove("B")).Message);
			Assert.Contains("Invalid index", Assert.Throws<Exception>(() => t[1]).Message);
			Assert.Contains("Invalid index", Assert.Throws<Exception>(() => t[-1] = "x").Message);
			Assert.Contains("Invalid index", Assert.Throws<Exception>(() => t.RemoveAt(1)).Message);
			Assert.Contains("Invalid index", Assert.Throws<Exception>(() => t.GetName(1)).Message);
			Assert.Contains("Invalid index", Assert.Throws<Exception>(() => t.GetText(-1)).Message);
			Assert.Equal(1, t.Count);
		}



		[Fact]
		public void Markup_saves_and_loads_the_table() {

			StringTable t = new StringTable();
			t.Add("Title", "Hello");
			t.Add("Body", "a < b");

			string markup = t.Markup;
			// Body sorts before Title, and the less-than sign is escaped as an entity.
			Assert.Equal("<StringTable><Body Text=\"a &lt; b\" /><Title Text=\"Hello\" /></StringTable>", markup);
			Assert.Equal(markup, new StringTable(markup).Markup);

			StringTable x = new StringTable();
			// Xml carries the same content as Markup, shown by the equal markup after the copy.
			x.Xml = t.Xml;
			Assert.Equal(markup, x.Markup);
		}



		[Fact]
		public void Markup_merges_and_skips_what_it_cannot_use() {

			StringTable t = new StringTable("<StringTable><A Text=\"a\" /><B Text=\"b\" /></StringTable>");

			// Merged: a known name gets its text replaced, an element without Text is skipped
			t.Markup = "<StringTable><B Text=\"new\" /><C /><!-- note --><D Text=\"d\" /></StringTable>";
			Assert.Equal("<StringTable><A Text=\"a\" /><B Text=\"new\" /><D Text=\"d\" /></StringTable>", t.Markup);

			string before = t.Markup;
			// Unterminated markup and a root other than StringTable both leave the table as it
			// was.
			t.Markup = "<StringTable><E Text=\"e\"";
			t.Markup = "<Other><E Text=\"e\" /></Other>";
			Assert.Equal(before, t.Markup);

			// An invalid name throws, and the entries before it stay
			Assert.Throws<Exception>(() => t.Markup = "<StringTable><E Text=\"e\" /><a-b Text=\"x\" /><F Text=\"f\" /></StringTable>");
			Assert.True(t.Exists("E"));
			Assert.False(t.Exists("F"));
		}



		[Fact]
		public void Converter_writes_and_rebuilds_the_table() {

			TypeConverter converter = TypeDescriptor.GetConverter(typeof(StringTable));
			StringTable t = (StringTable)converter.ConvertFromString("<StringTable><Title Text=\"Hello\" /></StringTable>");

			Assert.Equal("Hello", t["Title"]);
			Assert.Equal(t.Markup, converter.ConvertToString(t));

			// An InstanceDescriptor describes how to construct the table again; invoking it must
			// give the same markup.
			InstanceDescriptor d = (InstanceDescriptor)converter.ConvertTo(t, typeof(InstanceDescriptor));
			Assert.Equal(t.Markup, ((StringTable)d.Invoke()).Markup);
		}
	}
}
