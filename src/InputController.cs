/*
 * Wraps Unity's legacy Input queries behind named methods, with the first instance as the static
 * main. The Down variants are true only on the frame a key or button is pressed, while
 * GetAltFireHeld and GetRun stay true every frame it is held.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public static InputController main;

    void Awake()
    {
        if (main == null)
        {
            main = this;
        }
    }

    public float GetInputHorizontalAxis()
    {
        return Input.GetAxis("Horizontal");
    }

    public float GetInputVerticalAxis()
    {
        return Input.GetAxis("Vertical");
    }

    public bool GetInputUse()
    {
        return Input.GetKeyDown(KeyCode.E);
    }

    public bool GetInputJump()
    {
        return Input.GetKeyDown(KeyCode.Space);
    }

    public bool GetPrimaryFire()
    {
        return Input.GetMouseButtonDown(0);
    }

    public bool GetAltFire()
    {
        return Input.GetMouseButtonDown(1);
    }

    public bool GetAltFireHeld()
    {
        return Input.GetMouseButton(1);
    }

    public bool GetRun()
    {
        return Input.GetKey(KeyCode.LeftShift);
    }
}
