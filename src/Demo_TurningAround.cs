/*
 * Spins its object every frame by the per-axis speeds scaled by globalSpeed, in degrees per
 * second.
 */
using UnityEngine;

public class Demo_TurningAround : MonoBehaviour
{
    public float globalSpeed = 1;

    public float rotSpeed_X;

    public float rotSpeed_Y;

    public float rotSpeed_Z;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(rotSpeed_X, rotSpeed_Y, rotSpeed_Z) * globalSpeed * Time.deltaTime);
    }
}
