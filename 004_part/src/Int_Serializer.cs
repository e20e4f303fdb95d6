/*
 * Converts ints to and from text with the invariant culture; parsing accepts a leading sign and
 * surrounding whitespace, Parse throws on bad input, and Try_Parse returns false instead.
 */
using System.Globalization;
using UnityEngine;

public static class Int_Serializer {
	public static string To_String( int int_value ) {
		return int_value.ToString( CultureInfo.InvariantCulture );
	}

	public static int Parse( string string_value ) {
		return int.Parse( string_value, NumberStyles.AllowLeadingSign | NumberStyles.Integer, CultureInfo.InvariantCulture );
	}

	public static bool Try_Parse( string string_value, out int int_value ) {
		return int.TryParse( string_value, NumberStyles.AllowLeadingSign | NumberStyles.Integer, CultureInfo.InvariantCulture, out int_value );
	}
}
