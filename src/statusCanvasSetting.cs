/*
 * Holds two Inspector settings: clickMode, off by default, and startShow, which defaults to -1.
 */
using UnityEngine;

public class statusCanvasSetting : MonoBehaviour
{
	public	bool	clickMode = false;
	public	int		startShow = -1;
}
