/*
 * Rotates its object each physics step at speedX, speedY and speedZ degrees per second about the
 * three axes; inside FixedUpdate, Time.deltaTime gives the fixed step.
 */
using UnityEngine;

public class rotate : MonoBehaviour
{

    public float speedX = 10.0f;
    public float speedY = 10.0f;
    public float speedZ = 10.0f;

    // Use this for initialization
	void Start ()
	{
	}
    
    void FixedUpdate ()
	{
		transform.Rotate(speedX * Time.deltaTime,speedY * Time.deltaTime,speedZ * Time.deltaTime);
    }
}
