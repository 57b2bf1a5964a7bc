/*
 * Rotates this object's yaw in 90-degree steps toward a target angle when UIManagerScript sets
 * giroDerecha or giroIzda. On the first frame of a turn, check is true, so a new target is set and
 * the opposite flag is cleared. Later frames wait until the angle is within 3 degrees of the
 * target, then clear the flag and rearm check.
 */
using UnityEngine;

public class RotateCamera3 : MonoBehaviour
{
    public float wantedRotationAngle;
    public float currentRotationAngle;
    public float speed = 0.1f;
    public bool check = true;

    // Start is called before the first frame update
    void Start()
    {
        check = true;
    }

    // Update is called once per frame

    void Update()
    {
        if (UIManagerScript.giroDerecha)
        {
            if (check)
            {
                // The current angle first snaps to the previous target, so a new turn always
                // starts from a whole 90-degree step.
                currentRotationAngle = wantedRotationAngle;
                wantedRotationAngle = currentRotationAngle + 90;
                check = false;
                UIManagerScript.giroIzda = false;
            }
            else
            {
                if (Mathf.Abs(wantedRotationAngle - currentRotationAngle) <3)
                {
                    UIManagerScript.giroDerecha = false;
                    check = true;
                } else
                {
                    check = false;
                }
            }
        }
        if (UIManagerScript.giroIzda)
        {
            if (check)
            {
                currentRotationAngle = wantedRotationAngle;
                wantedRotationAngle = currentRotationAngle - 90;
                check = false;
                UIManagerScript.giroDerecha = false;
            }
            else
            {
                if (Mathf.Abs(wantedRotationAngle - currentRotationAngle) < 3)
                {
                    UIManagerScript.giroIzda = false;
                    check = true;
                }
                else
                {
                    check = false;
                }
            }
        }

        // The lerp factor is small: 0.1 × 0.0167 s ≈ 0.0017 per frame at 60 fps.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, speed * Time.deltaTime);

        transform.rotation = Quaternion.Euler(0, currentRotationAngle, 0);
    }
}
