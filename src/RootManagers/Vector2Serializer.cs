using UnityEngine;

namespace RootManagers
{
    /// <summary>
    /// Plain float fields so a Vector2 (a node's place in the graph) can be serialised.
    /// </summary>
    [System.Serializable]
    public class Vector2Serializer
    {
        public float x;
        public float y;

        public Vector2Serializer()
        {
            x = 0;
            y = 0;
        }

        public Vector2Serializer(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2Serializer(Vector2 d)
        {
            x = d.x;
            y = d.y;
        }

        public Vector2 toVector2()
        {
            return new Vector2(x, y);
        }
    }
}
