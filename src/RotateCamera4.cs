/*
 * Turns its object about the Y axis in 90-degree steps when UIManagerScriptDesign raises
 * giroDerecha or giroIzda, easing toward the target angle every frame.
 */
using UnityEngine;

public class RotateCamera4 : MonoBehaviour
{
    public float wantedRotationAngle;

    public float currentRotationAngle;

    public float speed = 0.1f;

    public bool check = true;

    private void Start()
    {
        check = true;
    }

    private void Update()
    {
        if (UIManagerScriptDesign.giroDerecha)
        {
            // check true means no turn is in progress: the first frame of a request moves the
            // target 90 degrees on from the previous target and cancels the opposite request.
            if (check)
            {
                currentRotationAngle = wantedRotationAngle;
                wantedRotationAngle = currentRotationAngle + 90f;
                check = false;
                UIManagerScriptDesign.giroIzda = false;
            }
            else if (Mathf.Abs(wantedRotationAngle - currentRotationAngle) < 3f)
            {
                UIManagerScriptDesign.giroDerecha = false;
                check = true;
            }
            else
            {
                check = false;
            }
        }
        if (UIManagerScriptDesign.giroIzda)
        {
            if (check)
            {
                currentRotationAngle = wantedRotationAngle;
                wantedRotationAngle = currentRotationAngle - 90f;
                check = false;
                UIManagerScriptDesign.giroDerecha = false;
            }
            else if (Mathf.Abs(wantedRotationAngle - currentRotationAngle) < 3f)
            {
                UIManagerScriptDesign.giroIzda = false;
                check = true;
            }
            else
            {
                check = false;
            }
        }
        // With the default speed 0.1 at 60 frames per second, each frame closes only about 0.17
        // percent of the remaining angle.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, speed * Time.deltaTime);
        transform.rotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
    }
}
