#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

#endregion



namespace Library {
	/// <summary>
	/// StringTable conversion to/from string or InstanceDescriptor
	/// </summary>
	public class StringTableConverter : TypeConverter {

		/// <summary>
		/// Test if this converter can convert from a specified type
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns>True if this converter is able to convert from the source type</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			bool x = false;
			// Only strings are accepted. Other source types report false without asking the base
			// converter.
			if(sourceType == typeof(string)) x = true;
			return x;
		}



		/// <summary>
		/// Test if this converter can convert to a specified type
		/// </summary>
		/// <param name="context"></param>
		/// <param name="destinationType"></param>
		/// <returns>True if this converter is able to convert to the source type</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			bool x = false;
			if(destinationType == typeof(string)) x = true;
			else if(destinationType == typeof(InstanceDescriptor)) x = true;
			return x;
		}



		/// <summary>
		/// Convert value to StringTable
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value">Object to convert from (string)</param>
		/// <returns>A StringTable</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			StringTable x = new StringTable();
			// Any value that is not a string yields an empty table.
			if(value is string) x = new StringTable((string)value);
			return x;
		}



		/// <summary>
		/// Convert StringTable to something else
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value">StringTable to convert from</param>
		/// <param name="destinationType">Data type to convert to (String, InstanceDescriptor)</param>
		/// <returns>The converted object</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			
			object o = null;
			
			if(value is StringTable) {

				if(destinationType == typeof(string)) {
					o = value.ToString();
				}

				else if(destinationType == typeof(InstanceDescriptor)) {

					//Get constructor arguments
					string arg = value.ToString();
					// The designer rebuilds the table by calling the string constructor with this
					// markup, so that constructor must keep a single string parameter.
					object[] oo = new object[] { arg };

					//Get constructor signature
					Type[] tt = new Type[] { typeof(string) };

					//Get constructor
					ConstructorInfo cx = typeof(StringTable).GetConstructor(tt);

					//Instance descriptor
					o = new InstanceDescriptor(cx, oo);
				}
			}

			// Null when value is not a StringTable, or when the destination is neither string nor
			// InstanceDescriptor.
			return o;
		}
	}
}
