/*
 * Turns off vSync and caps the frame rate at 60 when it wakes, and sets starting angles in Start,
 * but Update does nothing, so the object never rotates.
 */
using UnityEngine;

public class RotateCamera5 : MonoBehaviour
{
    public float wantedRotationAngle;

    public float currentRotationAngle;

    public Vector3 rotationFinal;

    public float degreesPerSecond;

    public float smoothSpeed = 1f;

    public bool check = true;

    private void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    private void Start()
    {
        check = true;
        currentRotationAngle = 0f;
        wantedRotationAngle = 360f;
    }

    private void Update()
    {
    }
}
