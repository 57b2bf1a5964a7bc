/*
 * Orbits this object about the world up axis around the centro object's position, roughly 90
 * degrees per turn, whenever UIManagerScript sets giroDerecha or giroIzda. The step shrinks as the
 * turn nears its end, and this script clears the flag once the turn completes.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    public static int giro;

    public Transform superficie;

    public float speed = 3f;
    public Transform from;
    public Transform to;
    public GameObject centro;
    public Transform center;
    public Vector3 axis = Vector3.right;
    public Vector3 desiredPosition;
    public float radius = 2f;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80f;
    public float targetAngle = 91;
    public float targetAngle1 = -91;
    public float rotationinicial = 1.5f;
    public float rotationAmount = 1.5f;
    public float valory;
    public float angulo;
    public float anguloOld;
    public bool primeraVez;
    public bool check1;
    public float ang;
    public float descenso;


    void Start()
    {
        // center has to be assigned here before the first FixedUpdate, which reads
        // center.position.
        center = centro.transform;
        radius = 2f;
        primeraVez = true;
        check1 = false;

        giro = 1;
    }

    private void FixedUpdate()
    {
        if (UIManagerScript.giroDerecha)
        {
            if (targetAngle > 1)
            {
                // Each step is 2·sin(targetAngle°), so the turn eases out: at 91 the step is about
                // 2 degrees, and at 10 it is about 0.35.
                float sin = Mathf.Sin(targetAngle * Mathf.PI / 180);
                rotationAmount = 2 * sin;
                transform.RotateAround(center.position,
                Vector3.up, -rotationAmount);
                targetAngle -= rotationAmount;
            }
            else
            {
                // The remaining angle is reset so the next right turn starts again from 91.
                targetAngle = 91;
                UIManagerScript.giroDerecha = false;
                rotationAmount = rotationinicial;
            }
        }

        if (UIManagerScript.giroIzda)
        {
            if (targetAngle1 < -1)
            {
                // targetAngle1 is negative, so -2·sin gives a positive step that turns the other
                // way and raises targetAngle1 toward -1.
                float sin = Mathf.Sin(targetAngle1 * Mathf.PI / 180);
                rotationAmount = -2 * sin;
                transform.RotateAround(center.position,
                Vector3.up, rotationAmount);
                targetAngle1 += rotationAmount;
            }
            else
            {
                targetAngle1 = -91;
                UIManagerScript.giroIzda = false;
                rotationAmount = rotationinicial;
            }
        }
        
    }

    protected void Update()
    {
    }
}
