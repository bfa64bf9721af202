/*
 * Spins its object about its local Y axis each frame by slerping part of the way toward a rotation
 * 10 degrees further on.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
    
    
    public void RotateLeft ()
	{
		transform.localRotation =  Quaternion.Slerp(transform.localRotation,transform.localRotation  * Quaternion.Euler(0, 10 ,0) ,4 * Time.deltaTime);
    }
    
    void Update () {
        RotateLeft();
    }
}
