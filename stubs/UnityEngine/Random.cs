// Stand-in for Unity 4's UnityEngine.Random (the members the game uses).
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Rng = new System.Random(s_Seed);

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s_Rng = new System.Random(value);
			}
		}

		// Uniform in [0, 1], both ends inclusive.
		public static float value
		{
			get { return s_Rng.Next(0, 16777217) / 16777216f; }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
				return min;
			return s_Rng.Next(min, max);
		}
	}
}
