// Stand-in for Realistic Car Controller's RCCCarControllerV2: whether the player may drive the car,
// and its speed in km/h from how far it moved in the frame. Physics and input are the engine's.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public float speed;
    Vector3 lastPosition;

    void Start()
    {
        lastPosition = transform.position;
    }

    void LateUpdate()
    {
        if (Time.deltaTime > 0f)
        {
            speed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime * 3.6f;
        }
        lastPosition = transform.position;
    }
}
