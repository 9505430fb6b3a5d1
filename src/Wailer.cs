/*
 * Drives a NavMesh enemy in each physics step. It stops while the player's camera has it on screen
 * with a clear line of sight, and moves again once unobserved. It chases the player when it sees
 * them or still has interest left, and otherwise walks the route from AiController. Coming within
 * reach grabs the player, plays a grab sequence and restarts the level after timed delays. An
 * effigy freeze, started and ended by outside calls, halts it and makes its mesh flicker until it
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Wailer : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animator anim;
    public AudioSource audioSource;
    public AudioClip soundGrabPlayer;
    
    /// <summary>
    /// Set to 17 on sight and lowered by one per second while the player is unseen. Above 1 the
    /// enemy pursues, and above 7.5 it also reaches a player hiding in a closet.
    /// </summary>
    public float interestInPlayer = 0;
    /// <summary>
    /// Set to 26 on sight, then lowered by one per second.
    /// </summary>
    public float playerShockFromWailer = 0;
    public bool canSeePlayer;
    public bool isBeenLookedAt;
    public bool doDoubleSpeed;
    /// <summary>
    /// Holds speed at zero until the player is first seen.
    /// </summary>
    public bool startFrozen;
    private bool isGrabbingPlayer;
    public AudioSource cameraDisturbance;
    /// <summary>
    /// Any nonzero value replaces the speed table and stops Still from taking effect.
    /// </summary>
    public float overrideSpeed;
    /// <summary>
    /// True while halted by being observed or by the effigy freeze.
    /// </summary>
    private bool isStill = false;
    public Transform wailerCameraConnect;
    /// <summary>
    /// Applied only when it differs from 1 and the agent is moving.
    /// </summary>
    public float speedMultiplier = 1;
    public AudioClip soundEffigyScream;
    public AudioClip soundEffigyScreamDistant;
    public bool frozenByEffigy = false;
    public GameObject effigyFx;
    private bool frozenFxPlaying = false;
    public SkinnedMeshRenderer baseRenderer;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    /// <summary>
    /// Only while still, it turns to face the camera on the yaw axis alone, keeping the body
    /// upright.
    /// </summary>
    private void TrackTarget()
    {
        if (!isStill) { return; }
        transform.LookAt(PlayerController.main.GetCurrentCamera().transform);
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    private void CheckGrabPlayer()
    {
        // The grab reach is 1.9 units. A player in a closet is grabbed only with interest above
        // 7.5 or forced tracking.
        if ((transform.position - PlayerController.main.transform.position).magnitude < 1.9f)
        {
            if (PlayerController.main.currentCloset == null || interestInPlayer > 7.5f || AiController.ai.forceToTrackPlayer == true)
            {
                GrabPlayer();
            }
        }
    }

    private void FixedUpdate()
    {
        anim.SetFloat("Velocity", agent.velocity.magnitude);

        // The flicker runs every step of a freeze, and StopFrozenFx runs once after it ends.
        if(frozenByEffigy)
        {
            FrozenFx();
        }
        else
        if(frozenFxPlaying)
        {
            StopFrozenFx();
        }

        // While grabbing or frozen the rest is skipped, so speed, destination and the decay
        // counters all hold their values.
        if (isGrabbingPlayer || frozenByEffigy) { return; }
        CheckGrabPlayer();
        isBeenLookedAt = IsBeingObserved();
        // The camera disturbance plays at full volume only when the enemy is observed and security
        // is up.
        if(isBeenLookedAt && UiController.ui.securityUp)
        {
            if(cameraDisturbance.volume != 1f)
            {
                cameraDisturbance.volume = 1f;
            }
        }
        else
        {
            if (cameraDisturbance.volume != 0)
            {
                cameraDisturbance.volume = 0;
            }
        }
        
        TrackTarget();
        canSeePlayer = CastToPlayer();
        if(canSeePlayer && startFrozen)
        {
            startFrozen = false;
        }

        // Reading a letter halts the enemy through speed, not through isStopped.
        if (UiController.ui.uiScrapbook.readingLetter == true || startFrozen == true)
        {
            agent.speed = 0;
        }
        else
        {
            if (doDoubleSpeed == false)
            {
                if (overrideSpeed != 0)
                {
                    agent.speed = overrideSpeed;
                }
                else
                {
                    if (interestInPlayer > 1)
                    {
                        // Normal speeds are 6.5 when the player is seen, 3.6 when searching and
                        // 1.6 on patrol. Double speed uses 7.5, 4.6 and 3.0. For example, double
                        // speed while searching with a multiplier of 0.5 gives 4.6 times 0.5,
                        // which is 2.3.
                        agent.speed = canSeePlayer ? 6.5f : 3.6f;
                    }
                    else
                    {
                        agent.speed = canSeePlayer ? 6.5f : 1.6f;
                    }
                }
            }
            else
            {
                if (overrideSpeed != 0)
                {
                    agent.speed = overrideSpeed;
                }
                else
                {
                    if (interestInPlayer > 1)
                    {
                        agent.speed = canSeePlayer ? 7.5f : 4.6f;
                    }
                    else
                    {
                        agent.speed = canSeePlayer ? 7.5f : 3.0f;
                    }
                }
            }

            if(speedMultiplier != 1 && agent.isStopped == false)
            {
                agent.speed *= speedMultiplier;
            }
        }

        // Moves again as soon as it is not observed. It stops only when observed while security is
        // down.
        if (isStill == true && isBeenLookedAt == false)
        {
            Chase();
        }
        else
        if (isStill == false && isBeenLookedAt == true && UiController.ui.securityUp == false)
        {
            Still();
        }

        if (canSeePlayer)
        {
            interestInPlayer = 17;
            playerShockFromWailer = 26;
        }

        if(playerShockFromWailer > 0)
        {
            playerShockFromWailer -= Time.deltaTime;
        }

        if(canSeePlayer == false && interestInPlayer > 0)
        {
            interestInPlayer -= Time.deltaTime;
        }

        // Interest at or below 1 returns it to the route. The arrival result is not used here,
        // because AiController handles the pause itself.
        if(interestInPlayer <= 1)
        {
            agent.SetDestination(AiController.ai.GetPath());
            AiController.ai.CheckReachedPathEnd(transform.position);
        }
        else
        {
            // Starting from 17, interest falls below 7.5 about 9.5 seconds after losing sight.
            // From then on a hidden player draws the enemy only to the closet's wailerPos.
            if(PlayerController.main.currentCloset != null && interestInPlayer < 7.5f && AiController.ai.forceToTrackPlayer == false)
            {
                agent.SetDestination(PlayerController.main.currentCloset.wailerPos.position);
            }
            else
            {
                agent.SetDestination(PlayerController.main.transform.position);
            }
        }
    }

    private void Start()
    {
        anim.SetBool("Walking", true);

        // Double speed comes from the saved flag being exactly 1.
        if (SaveState.main.coreGameData.wailerIsDoubleSpeed == 1)
        {
            doDoubleSpeed = true;
        }
    }

    private void Still()
    {
        // With overrideSpeed set, being observed never stops it.
        if(overrideSpeed != 0) { return; }
        isStill = true;
        anim.SetBool("Walking", false);
        agent.isStopped = true;
    }

    private void Chase()
    {
        isStill = false;
        anim.SetBool("Walking", true);
        agent.isStopped = false;
    }

    private bool IsBeingObserved()
    {
        Camera cam = PlayerController.main.GetCurrentCamera();
        if (cam == null) { return false; }
        // Out of range counts as unobserved even when the enemy is on screen.
        if ((cam.transform.position - transform.position).magnitude > AiController.ai.maxDistanceSee) { return false; }
        Vector3 viewPortPos = cam.WorldToViewportPoint(EyeHeight());
        // The eye point must be in front of the camera and strictly inside the viewport.
        if((viewPortPos.z > 0) && (viewPortPos.x > 0 && viewPortPos.x < 1) && (viewPortPos.y > 0 && viewPortPos.y < 1))
        {
            if(CastToCamera())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    private bool CastToCamera()
    {
        Camera cam = PlayerController.main.GetCurrentCamera();
        if(cam == null) { return false; }
        RaycastHit rcHit;
        // The first collider between the eye and the camera must be tagged Player, so any object
        // in between blocks observation.
        if (Physics.Raycast(EyeHeight(), cam.transform.position - EyeHeight(), out rcHit, 1000))
        {
            if(rcHit.transform.tag == "Player")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    private bool CastToPlayer()
    {
        // The ray aims at the player's position from eye height. Any other first hit blocks sight.
        if ((PlayerController.main.transform.position - transform.position).magnitude > AiController.ai.maxDistanceSee) {return false; }
        RaycastHit rcHit;
        if (Physics.Raycast(EyeHeight(), PlayerController.main.transform.position - EyeHeight(), out rcHit, 1000))
        {
            if (rcHit.transform.tag == "Player")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    private Vector3 EyeHeight()
    {
        // Sight rays start 2.25 units above the pivot.
        return transform.position + new Vector3(0, 2.25f, 0);
    }

    private void GrabPlayer()
    {
        if(UiController.ui.uiClosetLeaveButton.activeSelf)
        {
            UiController.ui.uiClosetLeaveButton.SetActive(false);
        }
        PlayerController.main.hudWeaponController.DisableAllHudWeapons();
        PlayerController.main.RemovePowerups();
        PlayerController.main.GetGrabbed();
        UiController.ui.SetGameplayElementsVisible(false);
        // Setting isGrabbingPlayer makes later FixedUpdate calls skip all behaviour.
        agent.isStopped = true;
        audioSource.Stop();
        audioSource.PlayOneShot(soundGrabPlayer);
        // Replaces whatever was playing with the grab sound.
        audioSource.loop = false;
        isGrabbingPlayer = true;
        anim.SetTrigger("GrabPlayer");
        StartCoroutine(RestartLevelTimed());
    }

    private IEnumerator RestartLevelTimed()
    {
        // The restart comes 10 seconds after the grab: 7 before the fade and 3 after it.
        yield return new WaitForSeconds(7);
        UiController.ui.transitions.FadeInSlow();
        AudioController.main.FadeOutAll();
        yield return new WaitForSeconds(3);
        GooglePlayController.main.UnlockAchivement("ACHIEVEMENT_ID_PLACEHOLDER");
        PlayerController.main.CallRestart();
    }

    public void StartEffigyFreeze()
    {
        anim.SetBool("FrozenByEffigy", true);
        frozenByEffigy = true;
        agent.isStopped = true;
        // Marks it still so that, after the freeze, Chase resumes movement once it is unobserved.
        isStill = true;
        effigyFx.SetActive(true);
        audioSource.PlayOneShot(soundEffigyScream);
        AudioController.main.PlaySoundOnChannel(soundEffigyScreamDistant, AudioController.Channel.Ui);
    }

    public void EndEffigyFreeze()
    {
        anim.SetBool("FrozenByEffigy", false);
        frozenByEffigy = false;
        // The agent stays stopped, and the next unobserved step calls Chase to resume.
        isStill = true;
        effigyFx.SetActive(false);
    }

    private void FrozenFx()
    {
        if(frozenFxPlaying == false)
        {
            frozenFxPlaying = true;
        }
        // Each physics step has an even chance of hiding the mesh, which makes it flicker.
        if (Random.Range(0f, 100f) < 50)
        {
            baseRenderer.enabled = false;
        }
        else
        {
            baseRenderer.enabled = true;
        }
    }

    private void StopFrozenFx()
    {
        if (frozenFxPlaying == true)
        {
            frozenFxPlaying = false;
        }
        // Re-enables the mesh in case the last flicker hid it.
        baseRenderer.enabled = true;
    }
}
