/*
 * Wraps UnityEngine.Random behind a global switch: while enabled is false every call throws, so
 * code running during deserialization cannot draw random numbers.
 */
using UnityEngine;

public static class RandomRange {
	public static bool enabled = true;

	public static float GetRandom( float min = 0f, float max = 1f ) {
		Assert_Enabled();
		return Random.Range( min, max );
	}

	public static int GetRandomInt( int min, int max ) {
		Assert_Enabled();
		// The integer Range excludes max, so GetRandomInt(0, 3) returns 0, 1 or 2.
		return Random.Range( min, max );
	}

	public static Vector2 InsideUnitCircle() {
		Assert_Enabled();
		return Random.insideUnitCircle;
	}


	public static float Value() {
		Assert_Enabled();
		return Random.value;
	}

	public static Vector3 OnUnitSphere() {
		Assert_Enabled();
		return Random.onUnitSphere;
	}

	private static void Assert_Enabled() {
		if ( !enabled ) {
			throw new System.ApplicationException( "Retrieving random numbers during deserialization is not permissible!" );
		}
	}
}
