/*
 * Flies the camera with the movement axes and mouse. Movement is scaled and tripled while
 * LeftShift is held. Holding the right mouse button yaws from the current angle and pitches within
 * minimumY and maximumY.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {
    public float sensitivityMove;   //Move Speed
    public float sensitivityX;  //Rotation Speed
    public float sensitivityY;
    public float minimumY;  //Rotation Angle
    public float maximumY;

    float rotationY = 0f;
    Transform tf;

    void Start()
    {
        tf = transform;
    }

    void Update()
    {
        //move
        Vector3 dir = new Vector3(Input.GetAxis("Horizontal") ,0f, Input.GetAxis("Vertical"));  // W S A D,left-hand system
        if (dir != Vector3.zero)
        {
            float dirMagnitude = dir.magnitude;
            // Splits input into a unit direction and a length clamped to 1, then squared, so
            // diagonals never exceed full speed and soft input is damped: length 0.5 moves at
            // 0.25.
            dir = dir / dirMagnitude;
            dirMagnitude = Mathf.Min(1.0f, dirMagnitude);
            dirMagnitude = dirMagnitude * dirMagnitude;
            dir = dir * dirMagnitude;
            if (Input.GetKey(KeyCode.LeftShift))  // shift to speed up
            {
                // Translate defaults to local space, so movement follows the camera's facing.
                tf.Translate(dir * sensitivityMove * 3f * Time.deltaTime);
            }
            else
            {
                tf.Translate(dir * sensitivityMove * Time.deltaTime);
            }
        }

        //rotate
        if (Input.GetMouseButton(1))
        {
            var tempEuler = transform.localEulerAngles;
            tempEuler.y += Input.GetAxis("Mouse X") * sensitivityX;
            // Pitch is kept separately so it can be clamped; it is negated below because negative
            // X rotation tilts the view up.
            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
            tf.localEulerAngles = new Vector3(-rotationY, tempEuler.y, 0);
        }
    }


}
