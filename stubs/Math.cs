// Stand-in for Unity's Mathf and Random: the engine cannot be had here.
namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;

		public static float Abs(float f) => System.Math.Abs(f);
		public static float Min(float a, float b) => System.Math.Min(a, b);
		public static float Max(float a, float b) => System.Math.Max(a, b);
		public static float Pow(float f, float p) => (float)System.Math.Pow(f, p);
		public static int RoundToInt(float f) => (int)System.Math.Round(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);

		/// <summary>
		/// Eases current toward target the short way round, critically damped over Time.deltaTime.
		/// </summary>
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float delta = ((target - current) % 360 + 540) % 360 - 180;
			target = current + delta;
			float omega = 2 / Max(0.0001f, smoothTime);
			float x = omega * Time.deltaTime;
			float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			// Unlike Unity's SmoothDamp, nothing here stops the result from passing the target.
			return target + (change + temp) * exp;
		}
	}

	public static class Random
	{
		private static int _seed = System.Environment.TickCount;
		private static System.Random _random = new System.Random(_seed);

		public static int seed
		{
			get => _seed;
			set
			{
				_seed = value;
				_random = new System.Random(value);
			}
		}

		/// <summary>
		/// NextDouble stays below 1: unlike Unity, this never gives 1, nor float Range its max.
		/// </summary>
		public static float value => (float)_random.NextDouble();

		/// <summary>max is excluded, unless it equals min.</summary>
		public static int Range(int min, int max) => max <= min ? min : _random.Next(min, max);

		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
