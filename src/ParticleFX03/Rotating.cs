/*
 * Spins its GameObject each frame by rotationSpeed degrees per second, in local or world space as
 * relativeTo selects.
 */
using UnityEngine;

namespace ParticleFX03
{
	public class Rotating : MonoBehaviour
	{

		public Vector3 rotationSpeed = Vector3.zero;
		public Space relativeTo = Space.Self;

		// Update is called once per frame
		void Update()
		{

			this.transform.Rotate(rotationSpeed * Time.deltaTime, relativeTo);
		}

		public void ForcedRotation(float time)
		{
			this.transform.Rotate(rotationSpeed * time, relativeTo);
		}

	}

}
