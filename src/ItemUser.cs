/*
 * Base for components whose UseItem does nothing unless overridden.
 */
using UnityEngine;

public class ItemUser : MonoBehaviour
{
    public virtual void UseItem()
    {

    }
}
