/*
 * Base class for tappable scene objects. Start fills in a missing AudioSource and renderer from
 * the same GameObject, then calls the PostStart hook for subclasses. Each physics step,
 * CheckInteractiveRange turns on a highlight glow while the camera is within 3 units and the
 * object is not in use. A tap goes through TouchInteractive to Interact, which sets
 * interactiveInUse; subclasses must call SetInteractiveReady to accept further taps, while
 * DisableInteractive leaves the flag set. UpdateAndSaveState reports the integer interactiveState
 * to SaveState, and SetState is the hook for restoring it.
 */
using UnityEngine;

public class Interactive : MonoBehaviour
{
    public bool useInteractiveSound = true;

    //Interact State
    public int interactiveState;
    /// <summary>
    /// While true, taps are ignored and no highlight is turned on; Interact and DisableInteractive
    /// set it and only SetInteractiveReady clears it.
    /// </summary>
    public bool interactiveInUse;
    //Interact Audio/FX
    public AudioSource audioSource;
    public AudioClip interactSound;
    //Interact Highlight
    public Renderer baseMaterial;
    public Renderer[] additionalMaterials;
    bool interactiveRangeDisplayActive;

    void Start()
    {
        if (!audioSource)
        {
            audioSource = GetComponent<AudioSource>();
        }
        if (!baseMaterial)
        {
            baseMaterial = GetComponent<MeshRenderer>();
        }

        PostStart();
    }
    public virtual void PostStart()
    {
    }

    //-----TRIGGERS-----
    //Start
    public virtual void Interact()
    {
        if (useInteractiveSound)
        {
            PlayInteractSound();
        }

        interactiveInUse = true;
        // Cleared together with the glow, so once SetInteractiveReady runs, the next in-range
        // check turns the highlight on again.
        interactiveRangeDisplayActive = false;

        //Clear Highlight
        ClearHighlight();
    }
    void ClearHighlight()
    {
        if (baseMaterial)
        {
            baseMaterial.material.SetFloat("_HighlightGlow", 0);
        }
        foreach (Renderer mat in additionalMaterials)
        {
            mat.material.SetFloat("_HighlightGlow", 0);
        }
    }
    //Range Checkup
    public bool CheckInteractiveRange()
    {
        float dist = (PlayerController.main.cameraTransform.position - transform.position).magnitude;

        // At exactly 3 units neither branch runs, and the highlight keeps its previous state.
        if (dist < 3 && !interactiveRangeDisplayActive && !interactiveInUse)
        {
            interactiveRangeDisplayActive = true;

            if (baseMaterial) 
            {
                baseMaterial.material.SetFloat("_HighlightGlow", 1);
            }

            foreach (Renderer mat in additionalMaterials)
            {
                mat.material.SetFloat("_HighlightGlow", 1);
            }
        }
        else if (dist > 3 && interactiveRangeDisplayActive)
        {
            interactiveRangeDisplayActive = false;
            ClearHighlight();
        }
        return interactiveRangeDisplayActive;
    }
    void FixedUpdate()
    {
        CheckInteractiveRange();
    }
    //End
    public virtual void SetInteractiveReady()
    {
        interactiveInUse = false;
    }

    //-----FOR EDITOR-----
    void OnMouseDown()
    {
        if (Application.isEditor && CheckInteractiveRange() == true)
        {
            TouchInteractive();
        }
    }
    public void TouchInteractive()
    {
        if (PlayerController.main.IsBusy())
        {
            return;
        }

        // The interact tutorial prompt is cleared even when the object is already in use.
        CheckTutorial();

        if (interactiveInUse)
        {
            return;
        }

        Interact();
    }
    void CheckTutorial()
    {
        if (UiController.ui.currentTutorialPrompt == UiController.TutorialPrompt.Interact)
        {
            UiController.ui.ClearTutorialPrompt();
        }
    }

    //-----PLAY SFX-----
    public virtual void PlayInteractSound()
    {
        if (audioSource && interactSound) 
        {
            audioSource.PlayOneShot(interactSound);
        }
    }

    //-----LOAD STATE-----
    public virtual void SetState(int state)
    {
    }
    public virtual void UpdateAndSaveState(int setTo)
    {
        interactiveState = setTo;
        SaveState.main.InteractiveStateChanged(this);
    }
    public void DisableInteractive()
    {
        interactiveInUse = true;
    }
}
