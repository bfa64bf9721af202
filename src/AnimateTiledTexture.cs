/*
 * Plays a sprite-sheet animation by stepping the shared material's texture offset through a
 * columns by rows grid at framesPerSecond, which moves every renderer using that material.
 */
using UnityEngine;
using System.Collections;

class AnimateTiledTexture : MonoBehaviour
{

	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;

	private int index = 0;

	void Start ()
	{
		StartCoroutine (updateTiling ());
		Vector2 size = new Vector2 (1f / columns, 1f / rows);
		GetComponent<Renderer> ().sharedMaterial.SetTextureScale ("_MainTex", size);
	}

	private IEnumerator updateTiling ()
	{
		while (true) {
			index++;
			if (index >= rows * columns) {
				index = 0;
			}
			// For a 2 by 2 grid and index 3, the column part is 1.5 minus 1 = 0.5 and the row part
			// is 1 / 2 = 0.5.
			Vector2 offset = new Vector2 ((float)index / columns - (index / columns), (index / columns) / (float)rows);
			GetComponent<Renderer> ().sharedMaterial.SetTextureOffset ("_MainTex", offset);
			yield return new WaitForSeconds (1f / framesPerSecond);
		}
	}
}
