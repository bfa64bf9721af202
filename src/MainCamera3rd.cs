using UnityEngine;

/// <summary>
/// Marks the dungeon's main (third-person) camera; ArrowCameraCtrl looks it up on the camera it
/// follows.
/// </summary>
public class MainCamera3rd : MonoBehaviour
{
}
