/*
 * Each Space press spawns the current particle prefab at this object's position and rotation,
 * plays it, and advances an index that OnGUI shows on screen.
 */
using UnityEngine;

public class ParticlesShoot : MonoBehaviour
{

    public GameObject bulletGO;
    public float speed;
    private int iw;

    public GameObject[] particles;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            print(particles[iw].name);


            GameObject p = Instantiate(particles[iw], transform.position, transform.rotation) as GameObject;

            p.GetComponent<ParticleSystem>().Play();

            iw++;
            // The index wraps, so with three prefabs it runs 0, 1, 2, 0.
            if (iw >= particles.Length)
            {
                iw = 0;
            }
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 150, 150), particles[iw].ToString());
    }
}
