/*
 * Moves a CharacterController from editor axes or an on-screen joystick, with walking, running,
 * jumping and gravity. PlayerController calls FixedUpdatePlayerMove each fixed step while the
 * player can move. That step reads jump and move input and moves horizontally, then Fall and
 * ApplyJumpForce set move.y, which the next step's Move applies. While movement is locked, Move is
 * not called, so neither horizontal motion nor gravity is applied.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]
public class PlayerMove : MonoBehaviour {

    //Singular component
    static public PlayerMove main;

    //Components
    protected CharacterController control;

    //General
    protected Vector3 move = Vector3.zero;

    //Audio
    public AudioSource audioSource;
    public AudioClip[] soundJump;
    
    public AudioSource audioSourceFootstep;
    public AudioClip[] soundFootsteps;
    
    Vector3 lastFootstepLocation;

    Vector2 input;
    Vector2 velocity;
    float jumpForce;

    public bool movementLocked;
    public bool ignoreFirstFootstepUsed;

    public float currentVelocity;
    public float currentVelocityInterp;

    public int movementTouch = -1;

    public LeftJoystick joystick;

    float fallAccell;
    float currentAirControl = 1;
    int jumpCount = 0;

    /// <summary>
    /// The first instance claims main, and later instances leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (main == null)
        {
            main = this;
        }
    }

    void Start ()
    {
        control = GetComponent<CharacterController>();
        audioSource = GetComponent<AudioSource>();
	}

    public void LockPlayer()
    {
        movementLocked = true;
    }

    public void FreePlayer()
    {
        movementLocked = false;
    }

    public void UpdatePlayerMove()
    {

    }

    public void FixedUpdatePlayerMove()
    {
        CollectInput();

        CollectMovementInput();

        if (movementLocked == false)
            MoveOnInput();

        Fall();

        ApplyJumpForce();
	}

    void InterpolateVelocityInput()
    {
        // Velocity eases toward input by 20·dt, which is 0.4 at a 0.02 s step, so about 99% of a
        // change arrives within ten steps.
        velocity.x = Mathf.Lerp(velocity.x, input.x, 20 * Time.deltaTime);
        velocity.y = Mathf.Lerp(velocity.y, input.y, 20 * Time.deltaTime);
    }

    public bool IsRunning()
    {
        // Running needs the run input, no jump force left, a fall speed below its cap, and nothing
        // within 1 unit in front of the yaw pivot.
        if (jumpForce > 0 || fallAccell > 30)
            return false;
        if (InputController.main.GetRun() == false)
            return false;

        RaycastHit hit;
        if (Physics.Raycast(PlayerController.main.playerLookComponent.rotateTransX.position, PlayerController.main.playerLookComponent.rotateTransX.forward, out hit, 1.0f))
        {
            return false;
        }

        return true;
    }

    Vector3 GetResolvedMoveVelocity()
    {
        // Adrenaline sets 6.5 whether or not the player runs. Walking at full forward input and
        // full air control covers 3.6 × 0.02 = 0.072 units per 0.02 s step. The vertical part is
        // carried over from move.y.
        float useSpeed = IsRunning() == true ? 5.5f : 3.6f;
        useSpeed = PlayerController.main.powerupAdrenalineActive ? 6.5f : useSpeed;

        Vector3 moveVec = ((transform.forward * velocity.y) + (transform.right * velocity.x)) * currentAirControl * useSpeed * Time.deltaTime;
        return new Vector3(moveVec.x, move.y, moveVec.z);
    }
    
    
    void Footstep()
    {
        // A step sounds each time the grounded body has moved more than 2 units from the last step
        // spot. The first step after ignoreFirstFootstepUsed is reset only moves the spot and
        // plays no sound.
        if (Vector3.Distance(transform.position, lastFootstepLocation) > 2 && control.isGrounded == true )
        {
            lastFootstepLocation = transform.position;

            if (ignoreFirstFootstepUsed == false)
            {
                ignoreFirstFootstepUsed = true;
                return;
            }
            
            if (soundFootsteps.Length > 0)
                audioSourceFootstep.PlayOneShot(soundFootsteps[Random.Range(0, soundFootsteps.Length)]);
        }
    }

    void MoveOnInput()
    {
        InterpolateVelocityInput();

        move = GetResolvedMoveVelocity();
        control.Move(move);

        // This is the horizontal displacement scaled by 200, so walking at 0.072 per step gives
        // 14.4; the interpolated copy eases toward it by 4·dt.
        currentVelocity = new Vector3(move.x, 0f, move.z).magnitude * 200;
        currentVelocityInterp = Mathf.Lerp(currentVelocityInterp, currentVelocity, 4 * Time.deltaTime);

        Footstep();
    }

    void CollectInput()
    {
        if (InputController.main.GetInputJump() == true)
            Jump();
    }

    void CollectMovementInput()
    {
        // Blocked input is set to zero, so velocity eases down to zero rather than stopping at
        // once.
        if (PlayerController.main.PlayerCanMove() == false)
        {
            input = Vector2.zero;
            return;
        }

        if (Application.isEditor == true)
        {
            input = new Vector2(InputController.main.GetInputHorizontalAxis(), InputController.main.GetInputVerticalAxis());
            return;
        }
        else
        {
            input = joystick.GetInputDirection();
        }
    }

    void Fall()
    {
        // Skipped while a jump still has force, so gravity starts once the jump's push runs out.
        if (jumpForce <= 0)
        {
            if (control.isGrounded == false)
            {
                // Fall speed grows 15 per second until it reaches about 30 after roughly 2 s; the
                // check runs before adding, so it can end slightly above 30. move.y is 0.025 of
                // it, at most about 0.75 units per step, while horizontal air control decays
                // toward 0.
                if (fallAccell < 30)
                    fallAccell += 15 * Time.deltaTime;

                move = new Vector3(move.x, -fallAccell * 0.025f, move.z );
                currentAirControl = Mathf.Lerp(currentAirControl, 0, 0.7f * Time.deltaTime);
            }
            else
            {
                ResetFallJump();
            }
        }
    }

    public void ResetFallSpeed()
    {
        fallAccell = 0;
    }

    void ApplyJumpForce()
    {
        if (jumpForce > 0)
        {
            // A jump force of 6.5 drains at 20 per second, so it lasts 0.325 s; move.y is
            // force·dt, which is 0.13 units at the first 0.02 s step.
            move = new Vector3(move.x, jumpForce * Time.deltaTime, move.z );
            jumpForce -= 20 * Time.deltaTime;
        }

    }

    void Jump()
    {
        jumpCount++;
        // Only a grounded press starts a jump, while jumpCount counts every press until landing
        // resets it.
        if (control.isGrounded == true )
        {
            fallAccell = 0;
            currentAirControl = 1;
            jumpForce = 6.5f;
        }

    }
    
    /// <summary>
    /// Runs on landing: clears fall speed, jump force and count, and restores full air control.
    /// </summary>
    public void ResetFallJump()
    {
        if (fallAccell > 0 )
        {
            fallAccell = 0;
        }

        if (currentAirControl != 1)
        {
            currentAirControl = 1;
        }

        jumpForce = 0;
        jumpCount = 0;

    }
}
