/*
 * Turns mouse or touch drags into yaw and pitch. Input writes lookAccellX and lookAccellY as turn
 * speeds, and RotateView, run in the fixed step, adds them into rotX and rotY and applies those to
 * two transforms. On device the speeds decay every frame and each drag adds to them, so the view
 * keeps turning briefly after a swipe. A short touch released outside the UI raycasts for
 * interactive objects and items, and LockPlayer and SetRotation zero the speeds so the view stops
 * at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PlayerLook : MonoBehaviour {

    //Look
    public float lookAccellX;
    public float lookAccellY;

    public Transform rotateTransX;

    public Transform rotateTransY;

    public float rotX;
    float rotY;

    bool lookLocked;

    Vector3 FirstPoint ; 
    Vector3 SecondPoint; 
    float xAngle = 0.0f;
    float yAngle = 0.0f;
    float xAngleTemp = 0.0f; 
    float yAngleTemp = 0.0f;

    public void LockPlayer()
    {
        lookAccellX = 0;
        lookAccellY = 0;
        lookLocked = true;
    }

    public void FreePlayer()
    {
        lookLocked = false;
    }

    /// <summary>
    /// The editor reads the mouse, while every other platform uses touch.
    /// </summary>
    public void UpdatePlayerLook()
    {
        if (lookLocked == true)
            return;
        //Detect for mouse looking
        if (Application.isEditor == true)
        {
            CollectInputs();
            return;
        }

        TouchLook();
    }

    public void FixedUpdatePlayerLook()
    {
        RotateView();

        if (currentInteractCooldown >0)
        {
            currentInteractCooldown -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Only the yaw of angle is used, and the pitch returns to level.
    /// </summary>
    public void SetRotation(Vector3 angle)
    {
        lookAccellX = 0;
        lookAccellY = 0;
        rotX = angle.y;
        rotY = 0;
    }

    /// <summary>
    /// Mouse axes replace the speeds each frame, so the view does not keep turning after input
    /// stops in the editor.
    /// </summary>
    void CollectInputs()
    {
        //get look input
        lookAccellX = Input.GetAxis("Mouse X");
        lookAccellY = Input.GetAxis("Mouse Y");
    }

    /// <summary>
    /// Speeds are scaled to 100 degrees per second, so a speed of 0.5 at a 0.02 s step turns 1
    /// degree. Yaw is set in world space on rotateTransX. Pitch is clamped to ±80 and negated on
    /// rotateTransY because a positive X angle tilts down.
    /// </summary>
    void RotateView()
    {

        rotX += lookAccellX * 100 * Time.deltaTime;
        rotateTransX.rotation = Quaternion.Euler(0, rotX, 0);

        rotY += lookAccellY * 100 * Time.deltaTime;
        rotY = Mathf.Clamp(rotY, -80.0f, 80.0f);
        rotateTransY.localEulerAngles = new Vector3(-rotY, 0, 0 );
}

    void TouchLook() {
        // Each frame removes 16·dt of the speed, about 27% per frame at 60 fps.
        lookAccellX -= lookAccellX * 16 * Time.deltaTime;
        lookAccellY -= lookAccellY * 16 * Time.deltaTime;

        // Only the first touch that is not the movement touch steers the view; a movementTouch of
        // -1 means no movement touch is held.
        for (int i = 0; i < Input.touchCount; ++i)
        {
          if (Input.GetTouch(i).fingerId != PlayerController.main.playerMoveComponent.movementTouch)
                {
                    // UseLookJoystick treats its first argument as a GetTouch index, so it gets the
                    // loop index whether or not a movement touch is held.
                    UseLookJoystick(i, i);
                    break;
                }

        }
    }

    float dragTotal = 0;

    /// <summary>
    /// Began stores the start point, and each Moved adds the step since the last point and then
    /// moves FirstPoint forward. A zero FirstPoint means no Began was seen, so the first Moved adds
    /// nothing instead of jumping from the screen corner.
    /// </summary>
    void UseLookJoystick(int touch, int touchIndex )
    {
        if (Input.GetTouch(touch).phase == TouchPhase.Began)
        {
            FirstPoint = Input.GetTouch(touch).position;
            SecondPoint = FirstPoint;
            xAngleTemp = xAngle;
            yAngleTemp = yAngle; 
        }
        if (Input.GetTouch(touch).phase == TouchPhase.Moved)
        {
            SecondPoint = Input.GetTouch(touch).position;

            if (FirstPoint == Vector3.zero)
            {
                FirstPoint = SecondPoint;
            }

            // A swipe across the full screen width adds 180, or 90 for the full height, times the
            // sensitivity. Only the new delta is scaled, not the running speed.
            lookAccellX += (xAngleTemp + (SecondPoint.x - FirstPoint.x) * 180 / Screen.width) * GameSettings.main.settingSensitivity;
            lookAccellY += (yAngleTemp + (SecondPoint.y - FirstPoint.y) * 90 / Screen.height) * GameSettings.main.settingSensitivity;

            // For example, a 100 px step on a 1920 px wide screen at sensitivity 1 adds
            // 100·180/1920 ≈ 9.4 to lookAccellX.
            FirstPoint = SecondPoint;
            // Both points are equal by now, so each Moved adds twice the touch's distance from the
            // screen's bottom-left corner. A touch at (600, 400) adds about 1442, so roughly nine
            // moves pass the 12000 tap limit.
            dragTotal += (FirstPoint+SecondPoint).magnitude;

        }
        // A canceled touch also resets the drag, but CheckForInteraction acts only on Ended.
        if (Input.GetTouch(touch).phase == TouchPhase.Ended || Input.GetTouch(touch).phase == TouchPhase.Canceled)
        { 
            
            if (!IsPointerOverUIObject(Input.GetTouch(touch).position))
            {
                CheckForInteraction(touch);
            }

            FirstPoint = Vector3.zero;
            SecondPoint = Vector3.zero;
            dragTotal = 0;
        }
    }
    
    /// <summary>
    /// Any raycast hit from the current EventSystem at that point counts as over the UI.
    /// </summary>
    private bool IsPointerOverUIObject(Vector2 testPos) //Script to find if a click is detected over a UI element
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = testPos;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Ignores taps for 0.2 s. The cooldown counts down only in FixedUpdatePlayerLook, which
    /// PlayerController skips while busy.
    /// </summary>
    public void InteractCooldown()
    {
        currentInteractCooldown = 0.2f;
    }

    float currentInteractCooldown;

    void CheckForInteraction(int touch)
    {
        if (currentInteractCooldown > 0)
            return;

        // Only taps act here; a drag whose total reached 12000 does nothing. The ray reaches 3
        // units through the touch point from the player's own camera.
        if (dragTotal < 12000)
        {
            RaycastHit hit;

            // The tag decides which component is called: "Interactive" gets TouchInteractive and
            // "Item" gets TouchItem.
            if (Physics.Raycast(PlayerController.main.cameraTransform.GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(touch).position), out hit, 3f))
            {
                if (Input.GetTouch(touch).phase == TouchPhase.Ended)
                {
                    if (hit.transform.tag == "Interactive")
                    {
                        hit.transform.GetComponent<Interactive>().TouchInteractive();
                    }
                }

                if (Input.GetTouch(touch).phase == TouchPhase.Ended)
                {
                    if (hit.transform.tag == "Item")
                    {
                        hit.transform.GetComponent<Item>().TouchItem();
                    }
                }
            }
        }
    }
}
