/*
 * Counts timeToWait down each physics step and, once it reaches zero or below, activates the
 * wailer object if it is inactive.
 */
using UnityEngine;

public class WailerEnding : MonoBehaviour {

    public float timeToWait;
    public GameObject wailer;

    public void FixedUpdate () {
        if (timeToWait > 0) {
            timeToWait -= Time.deltaTime;
        }else {
            if (!wailer.activeSelf) {
                wailer.SetActive(true);
            }
        }
    }

}
