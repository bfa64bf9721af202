/*
 * Destroys its object once its particle system stops, or, with nonParticle set, once destroyTime
 * seconds of frame time have passed. With loopEraser set, it is also destroyed 0.5 s after
 * destroyTime.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BattleSystem
{

	public class ParticleControl : MonoBehaviour {


		ParticleSystem pa;
		public float destroyTime = 1f;

		public bool loopEraser;
		public bool nonParticle;

		float time;

		bool isRunning;
		// Use this for initialization
		void Start () {

			if(!nonParticle)
				pa = gameObject.GetComponent<ParticleSystem>();

			if(loopEraser){
				StartCoroutine(DelayMethod(destroyTime, () => {
					Destroy(gameObject,0.5f);
				}));
			}
		}
			
		// Update is called once per frame
		void Update () {

			if(!nonParticle){
				// pa is assigned in Start only when nonParticle is false, which is the only branch
				// that reads it.
				if(pa.isStopped)
					Destroy(gameObject);
			}else{
				time += Time.deltaTime;

				if(time > destroyTime)
					Destroy(gameObject);

			}

		}





		IEnumerator DelayMethod(float waitTime, Action action){
			if(!isRunning){
				isRunning = true;
				yield return new WaitForSeconds(waitTime);
				action();
				isRunning = false;
			}
		}


	}
}
