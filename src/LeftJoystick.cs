using UnityEngine;

/// <summary>
/// The on-screen joystick. It takes the first touch that begins on the left half of the screen and
/// holds it until it ends; while held, PlayerMove.movementTouch names that finger so the look code
/// leaves it alone.
/// </summary>
public class LeftJoystick : MonoBehaviour
{
    // How far the finger must travel, in pixels, for a full push.
    public float radius = 100f;

    int fingerId = -1;
    Vector2 startPosition;

    /// <summary>
    /// Runs after the look code has read this frame's touches, so a lifting finger is still the
    /// joystick's when the look code sees it end, and is never taken for a tap.
    /// </summary>
    void LateUpdate()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == fingerId && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
            {
                ResetPointer();
            }
            else if (fingerId == -1 && touch.phase == TouchPhase.Began && touch.position.x < Screen.width / 2f)
            {
                fingerId = touch.fingerId;
                startPosition = touch.position;
                PlayerMove.main.movementTouch = fingerId;
            }
        }
    }

    /// <summary>
    /// The held finger's offset from where it began, in radii and at most 1 long: x right, y
    /// forward. Zero when no finger holds the joystick.
    /// </summary>
    public Vector2 GetInputDirection()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).fingerId == fingerId)
            {
                Vector2 offset = (Input.GetTouch(i).position - startPosition) / radius;
                return offset.magnitude > 1 ? offset / offset.magnitude : offset;
            }
        }
        return Vector2.zero;
    }

    public void ResetPointer()
    {
        fingerId = -1;
        PlayerMove.main.movementTouch = -1;
    }
}
