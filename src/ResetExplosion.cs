/*
 * Replays the ParticleSystem on the scene object named Explosion, looked up once in Start, each
 * time the Update timer passes two seconds, then restarts the timer from zero.
 */
using UnityEngine;

public class ResetExplosion : MonoBehaviour
{
    ParticleSystem Explosion;
    float TimeElapsed;

    void Start()
    {
        Explosion = GameObject.Find("Explosion").GetComponent<ParticleSystem>();
        
    }
    
    void PlayExplosion()
    {
        if(Explosion != null)
        {
            Explosion.Play();
        }
    }

    void Update()
    {
        TimeElapsed += Time.deltaTime;

        if (TimeElapsed > 2f )
        {
            TimeElapsed = 0f;
            PlayExplosion();
        }
    }
}
