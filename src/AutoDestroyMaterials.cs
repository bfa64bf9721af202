/*
 * Destroys a renderer's material instances when its object is destroyed; the root copy adds a
 * non-root copy to every object in its hierarchy that has a Renderer or ParticleSystem.
 */
using UnityEngine;

public class AutoDestroyMaterials : MonoBehaviour {
	
	[System.NonSerialized]
	public bool IsRoot = true;
	
	// Use this for initialization
	void Start () {
		if (IsRoot) {
			foreach (Renderer c in GetComponentsInChildren<Renderer>()) {
				(c.gameObject.AddComponent(typeof(AutoDestroyMaterials)) as AutoDestroyMaterials).IsRoot = false;
			}

			foreach (ParticleSystem c in GetComponentsInChildren<ParticleSystem>()) {
				(c.gameObject.AddComponent(typeof(AutoDestroyMaterials)) as AutoDestroyMaterials).IsRoot = false;
			}
		}
	}
	
	void OnDestroy () {
		Renderer r = GetComponent(typeof(Renderer)) as Renderer;
		if (r != null && r.materials != null) {
			// Renderer.materials returns per-renderer instances, which are destroyed here along
			// with the object.
			foreach (var v in r.materials) {
				Object.DestroyImmediate(v);
			}
		}
	}
}
