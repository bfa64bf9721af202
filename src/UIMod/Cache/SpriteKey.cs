/*
 * Immutable cache key pairing a sprite path with its pivot, comparing all three fields by value.
 */
using System;

namespace UIMod.Cache
{
	public readonly struct SpriteKey : IEquatable<SpriteKey>
	{
		public readonly string Path;
		public readonly float PivotX;
		public readonly float PivotY;

		public SpriteKey(string path, float pivotX, float pivotY)
		{
			Path = path;
			PivotX = pivotX;
			PivotY = pivotY;
		}

		public override bool Equals(object obj)
		{
			if (obj is SpriteKey key)
				return Equals(key);

			return false;
		}

		public bool Equals(SpriteKey other)
		{
			// Pivots compare exactly, so 0.5 and 0.5001 give different keys.
			return Path == other.Path && PivotX == other.PivotX && PivotY == other.PivotY;
		}

		public override int GetHashCode()
		{
			// XOR combines the field hashes; equal keys always hash alike, as dictionary lookups
			// require.
			return Path.GetHashCode() ^ PivotX.GetHashCode() ^ PivotY.GetHashCode();
		}

		public static bool operator ==(SpriteKey a, SpriteKey b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(SpriteKey a, SpriteKey b)
		{
			return !a.Equals(b);
		}

		public override string ToString()
		{
			return $"{Path} -> {PivotX}x{PivotY}";
		}
	}
}
