/*
 * Moves the enemy's patrol target between route points and can switch it to chasing the player.
 * Wailer asks GetPath for a destination each physics step and reports arrival through
 * CheckReachedPathEnd. Arrival starts a random pause, and after it FixedUpdate picks a new random
 * point and restarts the walk animation. Forced tracking overrides the route for good once set.
 */
using UnityEngine;

public class AiController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static AiController ai;
    public Transform[] pathPoints;
    public int currentPathPoint = 0;
    public float defaultSpeed = 2.5f;
    public float maxDistanceSee = 22;
    public float pathCooldownLow = 3.5f;
    public float pathCooldownHigh = 5;
    private float pathCooldown = 0;
    private bool awaitingReset = false;
    public bool forceToTrackPlayer = false;
    public Wailer wailer;

    private void Awake()
    {
        ai = this;
    }

    public void SetWailerAwareOfPlayer()
    {
        forceToTrackPlayer = true;
    }

    /// <summary>
    /// Forced tracking takes priority over the route, and an empty route yields the world origin.
    /// </summary>
    public Vector3 GetPath()
    {
        if(forceToTrackPlayer)
        {
            return PlayerController.main.transform.position;
        }
        if (pathPoints.Length == 0) { return Vector3.zero; }
        return pathPoints[currentPathPoint].position;
    }

    public bool CheckReachedPathEnd(Vector3 pos)
    {
        // Arrival counts only once per stop, because awaitingReset makes later calls return false
        // until FixedUpdate clears it.
        if ((pos - GetPath()).magnitude < 2.5f && !awaitingReset)
        {
            wailer.anim.SetBool("Walking", false);
            // With the defaults the pause lasts between 3.5 and 5 seconds.
            pathCooldown = Random.Range(pathCooldownLow, pathCooldownHigh);
            awaitingReset = true;
            return true;
        }
        return false;
    }

    private void FixedUpdate()
    {
        // The countdown runs only while a stop is pending.
        if (!awaitingReset) { return; }
        pathCooldown -= Time.deltaTime;
        if(pathCooldown <= 0)
        {
            int next = -1;
            // Picks a point other than the current one, when the route has another to pick.
            do
            {
                next = Random.Range(0, pathPoints.Length);
            }
            while (next == currentPathPoint && pathPoints.Length > 1);
            wailer.anim.SetBool("Walking", true);
            currentPathPoint = next;
            awaitingReset = false;
        }
    }

    private void Start()
    {
        currentPathPoint = Random.Range(0, pathPoints.Length);
    }

    public void ActivateWailer()
    {
        wailer.gameObject.SetActive(true);
    }

    public void DisableWailer()
    {
        wailer.gameObject.SetActive(false);
    }
}
