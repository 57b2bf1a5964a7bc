/*
 * Each frame, turns this object 1.5 degrees around targetObject about the world up axis until
 * targetAngle reaches zero.
 */
using UnityEngine;

public class RotateCamera1 : MonoBehaviour
{
    public GameObject targetObject;
    private const float rotationAmount = 1.5f;
    public float targetAngle = 90;

    private void Update()
    {
        Rotate();
    }

    protected void Rotate()
    {
        // With 90 this takes 60 frames; a positive remaining angle turns by a negative amount.
        if (targetAngle > 0)
        {
            transform.RotateAround(targetObject.transform.position,
                Vector3.up, -rotationAmount);
            targetAngle -= rotationAmount;
        }
        else if (targetAngle < 0)
        {
            transform.RotateAround(targetObject.transform.position,
                Vector3.up, rotationAmount);
            targetAngle += rotationAmount;
        }
        
    }
}
