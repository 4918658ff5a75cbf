// Stand-in for the Unity engine (UnityEngine.Random): Range as Unity's (int upper bound excluded), backed by System.Random with a settable seed.
namespace UnityEngine {
	public static class Random {
		static System.Random rnd = new System.Random();

		public static void InitState(int seed) {
			rnd = new System.Random(seed);
		}

		public static int Range(int min, int max) {
			if (min == max) return min;
			return min < max ? rnd.Next(min, max) : rnd.Next(max + 1, min + 1);
		}

		public static float Range(float min, float max) {
			return min + (float)rnd.NextDouble() * (max - min);
		}
	}
}
