/*
 * Moves this object along the world x axis every frame at speed units per second, regardless of
 * frame rate.
 */
using UnityEngine;

public class script : MonoBehaviour
{
    public float speed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x + Time.deltaTime * speed, transform.position.y, transform.position.z);
    }
}
