/*
 * Flags any object whose id is left at zero, drawing a translucent magenta gizmo sphere and
 * logging an error on Start.
 */
using UnityEngine;

public class UID : MonoBehaviour
{
    public int id;
    public void OnDrawGizmos()
    {
        if (id != 0) return;
        Gizmos.color = new Color(1, 0, 1, .5f);
        Gizmos.DrawSphere(transform.position, .5f);
    }

    public void Start()
    {
        if (id == 0) Debug.LogError("NO UID ON OBJECT: " + transform.name);
    }
}
