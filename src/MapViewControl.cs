using UnityEngine;

/// <summary>
/// The floor map panel of the dungeon status view. The minimap (UIMod.MiniMap) finds it under the
/// status view, draws above it and takes its player point picture from the child
/// "MapImage/PointImage" (a RawImage).
/// </summary>
public class MapViewControl : MonoBehaviour
{
}
