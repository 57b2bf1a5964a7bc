/*
 * Tilts this object toward the mouse: each frame the pointer's offset from screen center, scaled
 * to -1..1 per axis, is smoothed at rate 5 per second and applied as yaw and pitch of up to range
 * degrees on the local rotation saved in Start.
 */
using UnityEngine;

public class TiltWindow : MonoBehaviour
{
    Transform mTrans;
    Quaternion mStart;
    public Vector2 range = new Vector2(5f, 3f);
    Vector2 mRot = Vector2.zero;

    void Start ()
    {
        mTrans = transform;
        mStart = mTrans.localRotation;
    }

    void Update ()
    {
        Vector3 pos = Input.mousePosition;

        float halfWidth = Screen.width * 0.5f;
        float halfHeight = Screen.height * 0.5f;
        float x = Mathf.Clamp((pos.x - halfWidth) / halfWidth, -1f, 1f);
        float y = Mathf.Clamp((pos.y - halfHeight) / halfHeight, -1f, 1f);
        mRot = Vector2.Lerp(mRot, new Vector2(x, y), Time.deltaTime * 5f);

        mTrans.localRotation = mStart * Quaternion.Euler(-mRot.y * range.y, mRot.x * range.x, 0f);
    }
}
