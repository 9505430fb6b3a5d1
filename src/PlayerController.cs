/*
 * Keeps a single player alive across scene loads and runs the look and move components from its
 * own Update and FixedUpdate. It also drains sanity while the wailer is looked at and shakes the
 * camera. A level change runs LoadLevel, then a fade coroutine, then FinalizeLoadLevel, which
 * loads the scene and hooks OnLevelFinishedLoading once to place the player at the requested
 * spawn, save, and unlock controls. Loading a save takes a parallel path through LoadGameLoadLevel
 * and OnLevelFinishedLoadingFromSave. While the grab flag is set, the wailer takes over camera
 * control and input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    //Reference to Player
    static public PlayerController main;

    [Header("Camera Settings")]
    public Transform cameraTransform;
    public HudWeaponController hudWeaponController;
    [Space]

    //Player Scripts
    public PlayerLook playerLookComponent;
    public PlayerMove playerMoveComponent;
    public PlayerCombat playerCombatComponent;
    public PlayerVitals playerVitalsComponent;

    //Camera
    public Camera thisCamera;

    //Closet
    public InteractiveCloset currentCloset;

    public bool useDreamFx;
    public bool isEndgame;

    public AudioSource audioSourceSanityDrain;
    public int loadLevelRequested;
    public int loadLevelRequestedSpawn;
    public int createdOnLevel;
    public bool beingGrabbedByWailer;
    public bool cameraIsAnimating;

    //Powerups
    public bool powerupProtectedBySanityProtect;
    public bool powerupAdrenalineActive;

    /// <summary>
    /// The first controller claims main and marks its parent object to survive scene loads, while
    /// any later copy destroys its whole parent and stops. Unity's == treats a destroyed object as
    /// null, so once CallRestartTimed destroys the root, the next controller to wake can claim
    /// main. The script must sit under a parent transform.
    /// </summary>
    private void Awake()
    {
        if (PlayerController.main == null)
            PlayerController.main = this;
        else
        {
            Destroy(this.transform.parent.gameObject);
            return;
        }

        thisCamera = cameraTransform.GetComponent<Camera>();
        DontDestroyOnLoad(this.transform.parent.gameObject);
    }

    void Start()
    {
        createdOnLevel = SceneManager.GetActiveScene().buildIndex;

        // The cursor is locked only in the editor; on device, look input comes from touches
        // instead.
        if (Application.isEditor == true)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        // The frame cap is 30 or 60 depending on the setting, and the flare layer is on only for
        // quality levels above 1, counting from 0.
        Application.targetFrameRate = GameSettings.main.settingFpsCap30 ? 30 : 60;
        cameraTransform.GetComponent<FlareLayer>().enabled = (QualitySettings.GetQualityLevel() > 1);
    }

    /// <summary>
    /// A second call returns early because currentCloset is cleared after leaving.
    /// </summary>
    public void LeaveCloset()
    {
        if (currentCloset == null) { return; }
        currentCloset.Leave();
        currentCloset = null;
    }

    /// <summary>
    /// Busy means a UI element is in use or the wailer holds the player; being busy blocks movement
    /// and the fixed-step look update.
    /// </summary>
    public bool IsBusy()
    {
        if (UiController.ui.ElementInUse())
            return true;

        if (beingGrabbedByWailer)
            return true;

        return false;
    }

    public bool IsAlive()
    {
        return true;
    }

    public bool PlayerCanMove()
    {
        return !IsBusy();
    }

    /// <summary>
    /// While grabbed, a frame only moves the camera toward the grab point and skips movement, the
    /// cursor toggle and look input. Tab flips lock state and visibility each to its opposite.
    /// </summary>
    void Update()
    {
        //Move
        if (beingGrabbedByWailer)
        {
            WailerGrab();
            return;
        }

        if (PlayerCanMove() == true)
            playerMoveComponent.UpdatePlayerMove();

        if (Input.GetKeyDown(KeyCode.Tab))
        {
            Cursor.lockState = Cursor.lockState == CursorLockMode.Locked ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = !Cursor.visible;
        }
        // Look input is read every frame even when busy; PlayerLook itself returns early while
        // locked.
        playerLookComponent.UpdatePlayerLook();
    }

    /// <summary>
    /// Time.deltaTime gives the fixed step here, so the drain below is 8 sanity per second: from
    /// 100 to 0 in 12.5 seconds of being looked at.
    /// </summary>
    void FixedUpdate()
    {
        // The drain sound is at full volume only while the wailer is looked at, there is no grab
        // and the security view is down. The drain itself also needs movement unlocked, so fades
        // and transitions pause it.
        audioSourceSanityDrain.volume = (AiController.ai.wailer.isBeenLookedAt == true && beingGrabbedByWailer == false && UiController.ui.securityUp == false ? 1 : 0);

        //Vitals tick

        if (AiController.ai.wailer.isBeenLookedAt == true && UiController.ui.securityUp == false && main.playerMoveComponent.movementLocked == false)
            playerVitalsComponent.SubtractSanity(Time.deltaTime * 8);

        if (PlayerCanMove() == true)
            playerMoveComponent.FixedUpdatePlayerMove();

        if (IsBusy() == false)
            playerLookComponent.FixedUpdatePlayerLook();

        // The shake runs only when neither a grab nor a camera animation owns the camera;
        // otherwise any pending shake is cleared so it cannot resume afterwards.
        if (beingGrabbedByWailer == false && cameraIsAnimating == false)
            ShakeCameraMotion();
        else
        {
            cameraShakeTime = 0;
            cameraShake = 0;
        }
    }

    //Camera Shake
    float cameraShake = 0;
    /// <summary>
    /// Seconds the shake holds full strength before it starts to decay.
    /// </summary>
    float cameraShakeTime = 0;

    /// <summary>
    /// A new call replaces any running shake rather than adding to it. For example,
    /// CameraShake(1.5f, 0.5f) holds a jitter of up to 1.5 degrees for 0.5 s, then the strength
    /// falls 3 per second and reaches 0 over another 0.5 s.
    /// </summary>
    public void CameraShake( float shakeAmount, float shakeTime )
    {
        cameraShake = shakeAmount;
        cameraShakeTime = shakeTime;
    }

    private Vector3 shakeTarget;

    /// <summary>
    /// Each fixed step picks a random local rotation within ±cameraShake degrees on every axis and
    /// eases toward it by 15·dt, which is 0.3 at a 0.02 s step. With strength 0 the target is zero,
    /// so the local rotation settles back to zero angles.
    /// </summary>
    private void ShakeCameraMotion()
    {
        if (cameraShakeTime <= 0)
        {
            if (cameraShake > 0)
                cameraShake -= 3 * Time.deltaTime;
            if (cameraShake < 0)
                cameraShake = 0;
        }
        else
        {
            cameraShakeTime -= Time.deltaTime;
        }

        shakeTarget = new Vector3(
            Random.Range(-cameraShake, cameraShake),
            Random.Range(-cameraShake, cameraShake),
            Random.Range(-cameraShake, cameraShake));

        cameraTransform.localEulerAngles = new Vector3(
            Mathf.LerpAngle(cameraTransform.localEulerAngles.x, shakeTarget.x, 15 * Time.deltaTime),
            Mathf.LerpAngle(cameraTransform.localEulerAngles.y, shakeTarget.y, 15 * Time.deltaTime),
            Mathf.LerpAngle(cameraTransform.localEulerAngles.z, shakeTarget.z, 15 * Time.deltaTime));
    }

    public GameObject playerAvatar;

    /// <summary>
    /// Inside a closet the avatar stays hidden whatever setTo is.
    /// </summary>
    public void SetAvatarActive(bool setTo)
    {
        if (currentCloset != null)
        {
            playerAvatar.SetActive(false);
            return;
        }

        playerAvatar.SetActive(setTo);
    }

    /// <summary>
    /// While the security view is up, this returns the security camera, or null when that camera's
    /// far clip plane is under 10. Otherwise it returns the player's own camera, so callers must
    /// handle null.
    /// </summary>
    public Camera GetCurrentCamera()
    {
        if (UiController.ui.securityUp == true)
        {
            Camera sCam = SecurityController.main.GetCurrentCamera();
            if (sCam && sCam.farClipPlane < 10)
                return null;
            return SecurityController.main.GetCurrentCamera();
        }

        return thisCamera;
    }

    public GameObject transitionDoor;
    public GameObject transitionDoorDouble;
    public GameObject transitionAtticDoor;

    /// <summary>
    /// Records the target level and spawn, fades out audio, disables the wailer and cancels every
    /// powerup-tagged object. It then starts the fade chosen by transitionIndex: 0 door, 1 basic, 2
    /// double door, 3 attic. Any other index starts nothing, so the request is stored but no load
    /// begins here. Only the basic fade calls FinalizeLoadLevel itself; the door variants end by
    /// activating a door object and leave the load to a later FinalizeLoadLevel call.
    /// </summary>
    public void LoadLevel( int level, int spawnPoint, int transitionIndex)
    {
        LevelController.main.ExitAudioFade();
        AiController.ai.DisableWailer();
        loadLevelRequestedSpawn = spawnPoint;
        loadLevelRequested = level;

        //Remove powerups
        GameObject[] powerups = GameObject.FindGameObjectsWithTag("Powerup");
        foreach (GameObject g in powerups)
            g.GetComponent<Powerup>().CancelUsage();
        switch (transitionIndex)
        {
            case 0:
                StartCoroutine(FadeAndPlayDoorTransition());
                break;
            case 1:
                StartCoroutine(FadeAndPlayBasicTransition());
                break;
            case 2:
                StartCoroutine(FadeAndPlayDoorDoubleTransition());
                break;
            case 3:
                StartCoroutine(FadeAndPlayAtticTransition());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Locks move and look, fades in and hides the gameplay UI, then after 0.6 s fades out and
    /// shows the door object. The double-door and attic versions differ only in which object they
    /// activate.
    /// </summary>
    IEnumerator FadeAndPlayDoorTransition()
    {
        playerMoveComponent.LockPlayer();
        playerLookComponent.LockPlayer();
        UiController.ui.transitions.FadeIn();
        UiController.ui.SetGameplayElementsVisible(false);
        yield return new WaitForSeconds(0.6f);
        UiController.ui.transitions.FadeOut();
        transitionDoor.SetActive(true);
    }

    IEnumerator FadeAndPlayDoorDoubleTransition()
    {
        playerMoveComponent.LockPlayer();
        playerLookComponent.LockPlayer();
        UiController.ui.transitions.FadeIn();
        UiController.ui.SetGameplayElementsVisible(false);
        yield return new WaitForSeconds(0.6f);
        UiController.ui.transitions.FadeOut();
        transitionDoorDouble.SetActive(true);
    }

    IEnumerator FadeAndPlayAtticTransition()
    {
        playerMoveComponent.LockPlayer();
        playerLookComponent.LockPlayer();
        UiController.ui.transitions.FadeIn();
        UiController.ui.SetGameplayElementsVisible(false);
        yield return new WaitForSeconds(0.6f);
        UiController.ui.transitions.FadeOut();
        transitionAtticDoor.SetActive(true);
    }

    /// <summary>
    /// Holds the fade for 2 s, then loads directly.
    /// </summary>
    IEnumerator FadeAndPlayBasicTransition()
    {
        playerMoveComponent.LockPlayer();
        playerLookComponent.LockPlayer();
        UiController.ui.transitions.FadeIn();
        UiController.ui.SetGameplayElementsVisible(false);
        yield return new WaitForSeconds(2);
        FinalizeLoadLevel();
    }

    /// <summary>
    /// LoadScene completes on the following frame, so subscribing to sceneLoaded right after it
    /// still catches this load. The handler removes itself, so it runs once per call. Clearing
    /// cameraIsAnimating lets the camera shake run again.
    /// </summary>
    public void FinalizeLoadLevel()
    {
        UiController.ui.transitions.FadeOut();
        SceneManager.LoadScene(loadLevelRequested);
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
        cameraIsAnimating = false;
    }

    /// <summary>
    /// The CharacterController is turned off around the teleport because an enabled one would
    /// override a direct transform change. The spawn index must be within
    /// LevelController.main.spawnPoints or the lookup throws. Footsteps are reset so that arriving
    /// plays none. The level number is saved before level state is restored, and controls are freed
    /// only at the end.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        AudioController.main.FadeInAllSources();
        Debug.Log("New Scene Loaded");
        GetComponent<CharacterController>().enabled = false;
        playerMoveComponent.ignoreFirstFootstepUsed = false;
        this.transform.position = LevelController.main.spawnPoints[loadLevelRequestedSpawn].position;
        this.transform.eulerAngles = LevelController.main.spawnPoints[loadLevelRequestedSpawn].eulerAngles;
        playerLookComponent.SetRotation(LevelController.main.spawnPoints[loadLevelRequestedSpawn].eulerAngles);
        GetComponent<CharacterController>().enabled = true;
        UiController.ui.SetGameplayElementsVisible(true);
        SaveState.main.coreGameData.currentLevel = loadLevelRequested;
        SaveState.main.SaveGame();

        SaveState.main.RestoreLevelState();

        // The "now entering" text shows only when the new level has a name.
        if (string.IsNullOrEmpty( LevelController.main.levelName ) == false )
        {
            UiController.ui.uiNowEntering.RevealText();
        }

        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
        playerMoveComponent.FreePlayer();
        playerLookComponent.FreePlayer();
        UiController.ui.uiLoading.SetActive(false);
    }

    //Wailer
    void WailerGrab()
    {
        //Move camera to the grab point
        if (AiController.ai != null)
        {
            // The camera's world position and angles ease toward the wailer's connect point by
            // 15·dt each frame, separately from the body.
            this.cameraTransform.position = Vector3.Lerp(cameraTransform.position, AiController.ai.wailer.wailerCameraConnect.position, 15 * Time.deltaTime);
            this.cameraTransform.eulerAngles = new Vector3(
                Mathf.LerpAngle(cameraTransform.eulerAngles.x, AiController.ai.wailer.wailerCameraConnect.eulerAngles.x, 15 * Time.deltaTime),
                Mathf.LerpAngle(cameraTransform.eulerAngles.y, AiController.ai.wailer.wailerCameraConnect.eulerAngles.y, 15 * Time.deltaTime),
                Mathf.LerpAngle(cameraTransform.eulerAngles.z, AiController.ai.wailer.wailerCameraConnect.eulerAngles.z, 15 * Time.deltaTime)
                );
        }
    }

    /// <summary>
    /// Sets the grab flag that Update, FixedUpdate, IsBusy and SubtractSanity check. It also turns
    /// off the CharacterController so the body neither moves nor collides, and closes the security
    /// and inventory views if they are open.
    /// </summary>
    public void GetGrabbed()
    {
        beingGrabbedByWailer = true;
        GetComponent<CharacterController>().enabled = false;
        if (UiController.ui.securityUp == true)
            UiController.ui.ToggleSecurity();
        if (UiController.ui.inventoryUp == true)
            UiController.ui.ToggleInventory(false);
    }

    //Save
    public void CollectedSaveData(SaveState.GameData dat)
    {
        // The save stores this flag as an int, and 1 shows the tablet button.
        if (dat.tabletUnlocked == 1)
        {
            UiController.ui.uiButtonSecurityTabletButton.SetActive(true);
        }
        LoadGameLoadLevel(dat);
    }

    /// <summary>
    /// Uses the same subscribe-after-LoadScene pattern as FinalizeLoadLevel, but the handler
    /// restores the saved position instead of a spawn point.
    /// </summary>
    public void LoadGameLoadLevel(SaveState.GameData dat)
    {
        SceneManager.LoadScene(dat.currentLevel);
        SceneManager.sceneLoaded += OnLevelFinishedLoadingFromSave;
    }

    /// <summary>
    /// Restores sanity and fortune without triggering warnings and teleports with the
    /// CharacterController off. It then applies the saved angles through SetRotation, which keeps
    /// only the yaw. The handler unsubscribes itself before finishing the data restore.
    /// </summary>
    public void OnLevelFinishedLoadingFromSave(Scene scene, LoadSceneMode mode)
    {
        AudioController.main.FadeInAllSources();

        playerVitalsComponent.UpdateSanity(SaveState.main.coreGameData.currentSanity);
        playerVitalsComponent.UpdateFortune(SaveState.main.coreGameData.currentFortune);

        GetComponent<CharacterController>().enabled = false;

        transform.position = new Vector3(SaveState.main.coreGameData.playerX, SaveState.main.coreGameData.playerY, SaveState.main.coreGameData.playerZ);
        playerLookComponent.SetRotation(new Vector3(SaveState.main.coreGameData.playerAngleX, SaveState.main.coreGameData.playerAngleY, SaveState.main.coreGameData.playerAngleZ));

        GetComponent<CharacterController>().enabled = true;

        SceneManager.sceneLoaded -= OnLevelFinishedLoadingFromSave;
        SaveState.main.FinalizeLoadingOfData();
        UiController.ui.transitions.FadeOut();
        UiController.ui.uiLoading.SetActive(false);

    }

    /// <summary>
    /// Unlike LoadLevel, which only cancels powerups, this stops them in the vitals UI and destroys
    /// every powerup-tagged object.
    /// </summary>
    public void RemovePowerups()
    {
        UiController.ui.uiVitals.StopAllPowerups();
        GameObject[] powerups = GameObject.FindGameObjectsWithTag("Powerup");
        foreach (GameObject g in powerups)
            Destroy(g);
    }

    //Restart
    public void CallRestart()
    {
        StartCoroutine(CallRestartTimed());
    }

    /// <summary>
    /// Pages mode loads build index 24 and keeps this player. Otherwise it loads 16, waits one
    /// second, destroys the persistent root and loads 10, so the next controller to wake can claim
    /// main.
    /// </summary>
    IEnumerator CallRestartTimed()
    {
        if (GameMode.main.isPagesMode)
            SceneManager.LoadScene(24);
        else
        {
            SceneManager.LoadScene(16);
            yield return new WaitForSeconds(1);
            Destroy(this.transform.parent.gameObject);
            SceneManager.LoadScene(10);
        }

    }
}
