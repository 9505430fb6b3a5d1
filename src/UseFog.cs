/*
 * Empty camera component that runs in edit mode and requires a Camera.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]
public class UseFog : MonoBehaviour {

    
}
