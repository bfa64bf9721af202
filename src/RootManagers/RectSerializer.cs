/*
 * Plain-field copy of a Unity Rect so it can be serialized; constructors copy from another
 * instance or a Rect, and toRect rebuilds the Rect from the four floats.
 */
using UnityEngine;

namespace RootManagers
{
	[System.Serializable]
	public class RectSerializer
	{
		public float x;
		public float y;
		public float w;
		public float h;

		public RectSerializer()
		{
			x = 0;
			y = 0;
			w = 0;
			h = 0;
		}
		public RectSerializer(float x ,float y , float w , float h)
		{
			this.x = x;
			this.y = y;
			this.w = w;
			this.h = h;
		}

		public RectSerializer(RectSerializer d)
		{
			x = d.x;
			y = d.y;
			w = d.w;
			h = d.h;
		}
		public RectSerializer(Rect d)
		{
			x = d.x;
			y = d.y;
			w = d.width;
			h = d.height;
		}

		public Rect toRect()
		{
			return new Rect(x, y, w, h);
		}
		
	}
}
