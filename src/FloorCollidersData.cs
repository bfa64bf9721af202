/*
 * Holds an array of NTBlockData that can be set in the Unity inspector.
 */
using UnityEngine;

public class FloorCollidersData : MonoBehaviour
{
	public NTBlockData[] blockData;
}
