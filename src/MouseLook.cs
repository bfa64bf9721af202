/*
 * Turns the object from mouse movement every frame, on yaw, on pitch or on both, as chosen by
 * axes. Pitch builds up in rotationY and is clamped to the range minimumY to maximumY. In the
 * combined mode, yaw is recomputed from the current euler y angle. In MouseX mode it is applied as
 * a relative Rotate, and in neither mode is yaw clamped.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseXAndY,
        MouseX,
        MouseY
    }

    public RotationAxes axes;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;
    public float minimumX = -360f;
    public float maximumX = 360f;
    public float minimumY = -60f;
    public float maximumY = 60f;
    private float rotationY;

    private void Update()
    {
        if (axes == RotationAxes.MouseXAndY)
        {
            float axis = base.transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            // Pitch is negated because a positive x euler angle tilts downward. For example,
            // rotationY 70 with the default range clamps to 60, which gives an x angle of -60.
            base.transform.localEulerAngles = new Vector3(0f - rotationY, axis, 0f);
        }
        else if (axes == RotationAxes.MouseX)
        {
            base.transform.Rotate(0f, Input.GetAxis("Mouse X") * sensitivityX, 0f);
        }
        else
        {
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            base.transform.localEulerAngles = new Vector3(0f - rotationY, base.transform.localEulerAngles.y, 0f);
        }
    }

    private void Start()
    {
        // Freezing the Rigidbody's rotation keeps physics from rotating the object against the
        // angles set here.
        if ((bool)base.GetComponent<Rigidbody>())
        {
            base.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }
}
