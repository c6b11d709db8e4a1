#region Using directives

using System;
using System.Collections;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

#endregion



namespace Library {
	/// <summary>
	/// Bilangual string table
	/// </summary>
	[TypeConverter(typeof(StringTableConverter))]
	public class StringTable {

		/// <summary>
		/// Kept sorted by name, so an index is a position in name order, and it shifts whenever a
		/// name is added or removed.
		/// </summary>
		protected SortedList	list;



		/// <summary>
		/// Default constructor
		/// </summary>
		public StringTable() {
			list = new SortedList();
		}



		/// <summary>
		/// Constructor with a markup initializer
		/// </summary>
		/// <param name="t">Markup initializer</param>
		public StringTable(string t) {
			list = new SortedList();
			// Entries come from the markup. A child element whose name fails IsNameValid throws
			// out of this constructor.
			Markup = t;
		}



		/// <summary>
		/// Number of strings in the table
		/// </summary>
		public int Count {
			get { return list.Count; }
		}



		/// <summary>
		/// Text of a string pair
		/// </summary>
		/// <param name="i">Index of the string pair</param>
		/// <returns>Text of that string</returns>
		/// <exception cref="System.Exception">Invalid index</exception>
		public string this[int i] {

			get {
				
				int min = 0;
				int max = list.Count - 1;

				// On an empty table max is -1, so every index is rejected.
				if(i < min || i > max) {
					throw( new Exception(
						"Library.StringTable - Invalid index: " +
						i.ToString() + " (Count=" +
						list.Count.ToString() + ")"
					));
				}

				return (string)list.GetByIndex(i);
			}

			set {

				int min = 0;
				int max = list.Count - 1;

				if(i < min || i > max) {
					throw( new Exception(
						"Library.StringTable - Invalid index: " +
						i.ToString() + " (Count=" +
						list.Count.ToString() + ")"
					));
				}

				list.SetByIndex(i, value);
			}
		}



		/// <summary>
		/// Text for name
		/// </summary>
		/// <param name="Name">Name entry for string text</param>
		/// <returns>Text of that string</returns>
		/// <exception cref="System.Exception">Invalid name</exception>
		public string this[string Name] {

			get {

				int i = list.IndexOfKey(Name);

				if(i == -1) {
					throw( new Exception(
						"Library.StringTable - Name \"" + Name + "\" not found"
					));
				}

				return (string)list.GetByIndex(i);
			}

			set {

				int i = list.IndexOfKey(Name);

				if(i == -1) {

					// Only new names are validated. Replacing the text of an existing name skips
					// the check.
					if(IsNameValid(Name)) {
						list.Add(Name, value);
					}
					else {
						throw( new Exception(
							"Library.StringTable - Invalid name \"" + Name + "\""
						));
					}
				}
				else {
					list.SetByIndex(i, value);
				}
			}
		}



		/// <summary>
		/// Markup root identifier string
		/// </summary>
		public static string MarkupRoot {
			get { return "StringTable"; }
		}



		/// <summary>
		/// Contents of string table as markup string
		/// </summary>
		public string Markup {

			get { return Xml.OuterXml; }

			set {

				XmlDocument x = new XmlDocument();
				// No external resources such as DTDs are fetched while parsing.
				x.XmlResolver = null;

				// Unparsable markup leaves an empty document. The Xml setter finds no root in it,
				// so the table stays as it was instead of failing.
				try { x.LoadXml(value); }
				catch { }

				// Entries are merged, not replaced. Nothing is cleared first, and a matching name
				// only gets its text overwritten.
				Xml = x;
			}
		}



		/// <summary>
		/// Contents of string table as XML document
		/// </summary>
		public XmlDocument Xml {

			get {

				XmlDocument x = new XmlDocument();
				XmlElement xe_root = x.CreateElement(MarkupRoot);

				for(int i=0, n=list.Count; i<n; i++) {

					string Name = (string)list.GetKey(i);
					string Text = (string)list.GetByIndex(i);

					// Names have passed IsNameValid, so each one is usable as an element name.
					// Example: Title_2 with text "Hello" gives <Title_2 Text="Hello"/>.
					XmlElement xe = x.CreateElement(Name);
					xe.SetAttribute("Text", Text);
					xe_root.AppendChild(xe);
				}

				x.AppendChild(xe_root);

				return x;
			}

			set {

				// Only a root named by MarkupRoot is read. Any other root loads nothing.
				XmlElement xe_root = value[MarkupRoot];

				if(xe_root != null) {

					foreach(XmlNode xn in xe_root.ChildNodes) {

						if(xn.NodeType == XmlNodeType.Element) {

							XmlElement xe = (XmlElement)xn;

							// Non-element nodes and elements without a Text attribute are skipped.
							// A name that fails IsNameValid throws, and entries loaded before it
							// stay in the table.
							if(xe.HasAttribute("Text")) {
								this[xe.Name] = xe.GetAttribute("Text");
							}
						}
					}
				}
			}
		}



		/// <summary>
		/// Clear all strings from the string table
		/// </summary>
		public void Clear() {
			list.Clear();
		}



		/// <summary>
		/// Add a string pair to the string table
		/// </summary>
		/// <param name="Name">Name tag for the string</param>
		/// <param name="Text">Text of the string</param>
		/// <exception cref="System.Exception">Invalid name</exception>
		/// <exception cref="System.Exception">Duplicate name</exception>
		public void Add(string Name, string Text) {

			int i = list.IndexOfKey(Name);

			if(i == -1) {

				if(IsNameValid(Name)) {
					list.Add(Name, Text);
				}
				else {
					throw( new Exception(
						"Library.StringTable - Invalid name \"" + Name + "\""
					));
				}
			}
			else {
				throw( new Exception(
					"Library.StringTable - Duplicate name \"" + Name + "\""
				));
			}
		}



		/// <summary>
		/// Remove string from table
		/// </summary>
		/// <param name="Name">Name for string pair to remove</param>
		/// <exception cref="System.Exception">User error</exception>
		public void Remove(string Name) {

			int i = list.IndexOfKey(Name);

			if(i == -1) {
				throw( new Exception(
					"Library.StringTable - Name \"" + Name + "\" not found"
				));
			}

			list.RemoveAt(i);
		}



		/// <summary>
		/// Remove string from table
		/// </summary>
		/// <param name="i">Index of string pair to remove</param>
		/// <exception cref="System.Exception">User error</exception>
		public void RemoveAt(int i) {

			int min = 0;
			int max = list.Count - 1;

			if(i < min || i > max) {
				throw( new Exception(
					"Library.StringTable - Invalid index: " +
					i.ToString() + " (Count=" +
					list.Count.ToString() + ")"
				));
			}

			list.RemoveAt(i);
		}



		/// <summary>
		/// Copies the contents to another StringTable instance
		/// </summary>
		/// <param name="that">StringTable instance to copy to</param>
		public void CopyTo(StringTable that) {

			for(int i=0, n=list.Count; i<n; i++) {

				string Name = (string)list.GetKey(i);
				string Text = (string)list.GetByIndex(i);

				// Writes straight to the target list without checking names, since they passed
				// IsNameValid here. A name already present in the target throws.
				that.list.Add(Name, Text);
			}
		}



		/// <summary>
		/// Retrieve the index of a row by name
		/// </summary>
		/// <param name="Name">Name key</param>
		/// <returns>Index of string, or -1 if not found</returns>
		public int IndexOf(string Name) {
			return list.IndexOfKey(Name);
		}



		/// <summary>
		/// Test if name is present in string table
		/// </summary>
		/// <param name="Name">Name key</param>
		/// <returns>True if exists, false if not</returns>
		public bool Exists(string Name) {

			bool b = true;

			int i = list.IndexOfKey(Name);

			if(i == -1) {
				b = false;
			}

			return(b);
		}



		/// <summary>
		/// Get name at specified index
		/// </summary>
		/// <param name="i">Index</param>
		/// <returns>Name</returns>
		/// <exception cref="System.Exception">User error</exception>
		public string GetName(int i) {

			int min = 0;
			int max = list.Count - 1;

			if(i < min || i > max) {

				throw(new Exception(
					"Library.StringTable - Invalid index: " + i.ToString() + " (Count=" + list.Count.ToString() + ")"
				));
			}

			return (string)list.GetKey(i);
		}



		/// <summary>
		/// Get text at specified index
		/// </summary>
		/// <param name="i">Index</param>
		/// <returns>Text</returns>
		/// <exception cref="System.Exception">User error</exception>
		public string GetText(int i) {

			int min = 0;
			int max = list.Count - 1;

			if(i < min || i > max) {

				throw(new Exception(
					"Library.StringTable - Invalid index: " + i.ToString() + " (Count=" + list.Count.ToString() + ")"
				));
			}

			return (string)list.GetByIndex(i);
		}



		/// <summary>
		/// Create duplicate of this StringTable instance
		/// </summary>
		/// <returns>Clone of this object</returns>
		public StringTable Clone() {

			// Copying into a fresh table means CopyTo cannot meet a duplicate.
			StringTable x = new StringTable();
			CopyTo(x);
			return(x);
		}



		/// <summary>
		/// Validates a proposed name for a string pair
		/// </summary>
		/// <param name="n">Proposed name</param>
		/// <returns>True if valid, false if invalid</returns>
		public static bool IsNameValid(string n) {

			// b records whether a disallowed character was found, and the result is its inverse.
			bool b = false;	//assume a valid name

			int n_len = n.Length;

			// An empty name is rejected.
			if(n_len == 0) {
				b = true;
			}

			else {

				for(int i=0; i<n_len; i++) {

					char c = n[i];

					if(c < 'A' || c > 'Z') {

						if(c < 'a' || c > 'z') {

							if(c != '_') {

								// The first character must be an ASCII letter or underscore, and
								// later ones may also be digits. Example: "Title_2" passes, while
								// "2nd" and "a-b" fail.
								if(i <= 0 || c < '0' || c > '9') {
									b = true;
									break;
								}
							}
						}
					}
				}
			}

			return !b;
		}



		public override string ToString() {
			// The converter uses this markup both for the string form and for designer code.
			return Markup;
		}
	}
}
