/*
 * Moves the camera vertically and steps a background down behind it. When playerCanGoUp is false
 * and the target is above the camera, the camera snaps to the target's y. Otherwise, if scrolling
 * is on and the camera has not moved since the last frame, it creeps upward. Either kind of move
 * lowers the background by backgroundStep while its y is above backgroundMinY.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public GameObject objectToFollow;

    public bool scrolling;
    public float initialSpeed = 1f;
    public float speed = 1f;

    public bool follow = true;
    public bool playerCanGoUp = true;

    public Transform backgroundToWalk;
    public float backgroundMinY;
    public float backgroundStep;

    /// <summary>
    /// Null until the first update. A null never equals a float, so the first frame never scrolls.
    /// </summary>
    float? lastY;

    void Update()
    {
        if (!follow || objectToFollow == null) return;

        var pos = transform.position;
        var posBackground = default(Vector3);
        if (backgroundToWalk != null)
            posBackground = backgroundToWalk.localPosition;

        //Setting player movement
        if ((pos.y < objectToFollow.transform.position.y) && !playerCanGoUp)
        {
            pos.y = objectToFollow.transform.position.y;
            //Setting background movement
            if (backgroundToWalk != null)
            {
                // The check comes before the subtraction, so the background can end up to one step
                // below backgroundMinY.
                if (backgroundToWalk.localPosition.y > maxBackgroundMovement())
                {
                    posBackground.y = posBackground.y - (backgroundStep);
                }
            }
        }
        else if (pos.y == lastY)//Platform dont move yet
        {
            if (scrolling)
            {
                // The step grows with height. With initialSpeed 1 and speed 1 at y = 100, it is
                // 0.01 + 0.1 = 0.11 units per frame.
                pos.y = pos.y + ((initialSpeed / 100) + Mathf.Abs(transform.position.y) / 1000 * speed);

                if (backgroundToWalk != null)
                {
                    if (backgroundToWalk.localPosition.y > maxBackgroundMovement())
                    {
                        posBackground.y = posBackground.y - (backgroundStep);
                    }
                }
            }
        }

        transform.position = pos;
        if (backgroundToWalk != null)
        {
            backgroundToWalk.localPosition = posBackground;
        }
        lastY = pos.y;
    }

    public float maxBackgroundMovement()
    {
        return backgroundMinY;
    }
}
