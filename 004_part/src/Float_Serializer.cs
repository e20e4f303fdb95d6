/*
 * Converts floats to and from text with the invariant culture, so a saved value parses the same on
 * any machine whatever its local decimal separator; Parse throws on bad text, while Try_Parse
 * returns false instead.
 */
using System.Globalization;
using UnityEngine;

public static class Float_Serializer {
	public static string To_String( float float_value ) {
		return float_value.ToString( CultureInfo.InvariantCulture );
	}

	public static float Parse( string string_value ) {
		return float.Parse( string_value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.Float, CultureInfo.InvariantCulture );
	}

	public static bool Try_Parse( string string_value, out float float_value ) {
		return float.TryParse( string_value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.Float, CultureInfo.InvariantCulture, out float_value );
	}
}
