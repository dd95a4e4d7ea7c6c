namespace RalreLin
{
	public static class MathFunctions
	{
		/// <summary>
		/// Clamps a number between 0 and 1
		/// </summary>
		/// <param name="value">The value to be clamped</param>
		/// <returns>The clamped value</returns>
		public static float Clamp01(float value)
		{ return Clamp(0, value, 1); }

		/// <summary>
		/// Clamps a number between the two given values
		/// </summary>
		/// <param name="low">the lower limit for the value</param>
		/// <param name="value">the value to be clamped</param>
		/// <param name="high">the upper limit for the value</param>
		/// <returns>A value that is at least equal to the lower limit and at most equal to the higher limit</returns>
		public static float Clamp(float low, float value, float high)
		{
			if (value < low)
				return low;
			else if (value > high)
				return high;
			else
				return value;
		}

		public static float ClampLow(float low, float value)
		{
			if (value < low)
				return low;
			else
				return value;
		}

		public static float ClampHigh(float value, float high)
		{
			if (value > high)
				return high;
			else
				return value;
		}

		/// <summary>
		/// Truncates the number to the specified number of places
		/// </summary>
		/// <param name="value">The number to truncate</param>
		/// <param name="places">The number of places to truncate</param>
		/// <returns>The value that has been truncated by the specified places</returns>
		public static float Truncate(float value, int places = 0)
		{
			if (places == 0)
				return (int)value;
			float pow = (float)System.Math.Pow(10, places);
			return (int)(System.Math.Truncate(value * pow)) / pow;
		}

		public static float Mod(float v1, float v2)
		{ return (v1 + v2 * (int)(System.Math.Abs(v1 / v2) + 1)) % v2; }
	}
}
