/*
 * Runs the player character. Each frame, Update records the body position into userInputs and
 * checks for ground with two short downward rays. It also tweens the model round when
 * facingDirection changes, reads keys and stick for facing, walking and the shared action button,
 * and places a drop shadow. FixedUpdate pushes the body from keys, then sets velocity from the
 * stick and applies a decaying jump force and a growing gravity force. LoadingZone uses
 * DisallowMovement, AllowMovement and the loaded-zone flag, while enterADoor and castMagic block
 * input through their own flags for set times.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XUnityEngine.Joystick;

public class MainCharacterController : MonoBehaviour
{
    public Direction facingDirection;
    /// <summary>
    /// Update adds the player's position every frame; OverworldFriendlyFollow dequeues one each frame.
    /// </summary>
    public Queue<Vector3> userInputs = new Queue<Vector3>();
    private GameObject screenTransition;
    private TextPrint textPrint;
    /// <summary>
    /// Supplies canTalkToNPC, canEnterDoor and enterDoor, which decide what the action button does.
    /// </summary>
    private characterInteractor charInteract;
    private EnterDoor enterDoor;
    /// <summary>
    /// Facing from the previous frame; a mismatch with facingDirection starts a turn tween.
    /// </summary>
    private Direction checkDirection;
    private InputControl inputControl;
    private Rigidbody body;
    public bool grounded;
    public float speed;
    private bool jumping;
    private bool enteringADoor;
    public bool recentlyLoadedAZone;
    private Animator anim;
    public GameObject raycast1;
    public GameObject raycast2;
    public GameObject raycastCenter;
    public GameObject shadow;
    private RaycastHit hit;
    public bool canTalkToNPC;
    private bool castingMagic;
    /// <summary>
    /// Base downward force; gravityVelocity restarts from this value on ground and grows toward
    /// nine times it in the air.
    /// </summary>
    public int gravity = 0;
    public float jumpheightDefault;
    /// <summary>
    /// Upward jump force, set to jumpheightDefault on a jump and multiplied by 0.9 every physics
    /// step.
    /// </summary>
    private float jumpVelocity;
    private float gravityVelocity;


    // Start is called before the first frame update
    void Start()
    {
        screenTransition = GameObject.Find("ScreenFade");
        textPrint = GameObject.Find("DialogueManager").GetComponent<TextPrint>();
        charInteract = GetComponentInParent<characterInteractor>();
        gravityVelocity = gravity;
        facingDirection = Direction.RIGHT;
        inputControl = InputControl.CAN_MOVE;
        // Starts equal to facingDirection so no turn tween plays on the first frame.
        checkDirection = facingDirection;
        body = GetComponentInParent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    public void DisallowMovement()
    {
        inputControl = InputControl.CANNOT_MOVE;
    }

    public void AllowMovement()
    {
        inputControl = InputControl.CAN_MOVE;
    }

    public void RecentlyLoaded()
    {
        recentlyLoadedAZone = true;
    }

    public void HasNotRecentlyLoaded() {
        recentlyLoadedAZone = false;
    }

    /// <summary>
    /// Sets castingMagic for 1.05 seconds, which blocks facing changes, walking, actions and key
    /// forces for that time.
    /// </summary>
    public IEnumerator castMagic()
    {
        castingMagic = true;
        anim.SetTrigger("useMagic");
        yield return new WaitForSeconds(1.05f);
        castingMagic = false;
    }


    /// <summary>
    /// Fades the screen, waits 0.8 seconds, moves the character to the door's transformLocation,
    /// then waits 0.5 seconds before giving back control; enteringADoor stops a second press from
    /// restarting it.
    /// </summary>
    public IEnumerator enterADoor()
    {
        if (charInteract.enterDoor.GetComponent<EnterDoor>() != null)
        {
            enteringADoor = true;
            DisallowMovement();
            anim.SetBool("walking", false);
            if (charInteract.enterDoor.GetComponent<EnterDoor>() != null)
            {
                screenTransition.GetComponent<Animator>().SetTrigger("load");
            }
            yield return new WaitForSeconds(.8f);
            if (charInteract.enterDoor.GetComponent<EnterDoor>() != null)
            {
                // Moves the parent rather than this object, so the whole character hierarchy goes
                // through the door.
                transform.parent.transform.position = charInteract.enterDoor.GetComponent<EnterDoor>().transformLocation.transform.position;
            }
            yield return new WaitForSeconds(.5f);
            enteringADoor = false;
            AllowMovement();

        }
    }

    // Update is called once per frame
    void Update()
    {
        // One position goes in per frame; the follower takes one out per frame after its
        // 0.5-second delay. At 60 fps about 30 positions build up, so it trails the player by
        // about 30 frames.
        userInputs.Enqueue(body.transform.position);
        // The local down axis in world space, so the ground and shadow rays tilt with the object.
        Vector3 fwd = transform.TransformDirection(Vector3.down);

        // Either foot ray hitting within 0.25 units counts as ground and resets gravity to its
        // base value.
        if (Physics.Raycast(raycast1.transform.position, fwd, 0.25f) || Physics.Raycast(raycast2.transform.position, fwd, 0.25f))
        {
            grounded = true;
            gravityVelocity = gravity;
        }
        else
        {
            grounded = false;
        }

        if (grounded)
        {
            // Clears vertical velocity on ground so the body does not keep sinking or drifting up.
            body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
        }

        if (checkDirection != facingDirection)
        {
            if (facingDirection == Direction.RIGHT && checkDirection == Direction.LEFT)
            {
                // Yaw 0 faces RIGHT and 179.5 faces LEFT, each turn tweened over 0.2 seconds.
                LeanTween.rotate(gameObject, new Vector3(gameObject.transform.rotation.eulerAngles.x, 0, gameObject.transform.rotation.eulerAngles.z), .2f);
            }
            else if (facingDirection == Direction.LEFT && checkDirection == Direction.RIGHT)
            {
                LeanTween.rotate(gameObject, new Vector3(gameObject.transform.rotation.eulerAngles.x, 179.5f, gameObject.transform.rotation.eulerAngles.z), .2f);
            }
        }
        checkDirection = facingDirection;

        if (inputControl == InputControl.CANNOT_MOVE)
        {
            // Runs every frame while frozen, so the body stays still whatever forces are applied.
            body.velocity = Vector3.zero;
        }

        if (inputControl == InputControl.CAN_MOVE)
        {
            #region flipping the direction the character is facing
            // Right is checked first, so holding both directions faces right; a stick past 0.3
            // counts the same as a key.
            if (Input.GetAxis("LeftJoystickX") >= 0.3f || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                if (!castingMagic)
                {
                    facingDirection = Direction.RIGHT;
                }
            }
            else if (Input.GetAxis("LeftJoystickX") <= -0.3f || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                if (!castingMagic)
                {
                    facingDirection = Direction.LEFT;
                }
            }
            #endregion
            #region activating the walking sprite
            if (Input.GetAxis("LeftJoystickX") > 0.3f || Input.GetAxis("LeftJoystickX") < -0.3f || Input.GetAxis("LeftJoystickY") > 0.3f || Input.GetAxis("LeftJoystickY") < -0.3f || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
            {
                // Input alone is not enough; the walk animation also needs ground, no spell and a
                // body that is actually moving.
                if (grounded && !castingMagic && body.velocity != Vector3.zero)
                {
                    anim.SetBool("walking", true);
                }
                else
                {
                    anim.SetBool("walking", false);
                }
            }
            else
            {
                anim.SetBool("walking", false);
            }
            #endregion

            #region  jump    

            // The same button drives jump, talk and door; their canTalkToNPC and canEnterDoor
            // checks never all pass together, so one press does one action. Jump needs neither an
            // NPC nor a door.
            if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Z))
            {
                if (grounded && !charInteract.canTalkToNPC && !castingMagic && !charInteract.canEnterDoor)
                {
                    anim.SetTrigger("jumping");
                    jumping = true;
                    jumpVelocity = jumpheightDefault;
                }
            }

            #endregion
            #region speakingToNPC

            if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Z))
            {
                if (grounded && charInteract.canTalkToNPC && textPrint.state != State.NOT_DONE && !castingMagic && !charInteract.canEnterDoor)
                {
                    // Stops any dialogue coroutine already running before starting a fresh
                    // SpeakToChar.
                    textPrint.StopAllCoroutines();
                    textPrint.StartCoroutine(textPrint.SpeakToChar());
                }
            }
            #endregion  
            #region entering a door

            if (Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Z))
            {
                if (grounded && !charInteract.canTalkToNPC && textPrint.state != State.NOT_DONE && !castingMagic && charInteract.canEnterDoor && !enteringADoor)
                {
                    StartCoroutine(enterADoor());
                }
            }
            #endregion
        }

        // Shadow size is 0.8 divided by the ground distance, capped at 0.63. At 2 units it is 0.4;
        // at 1 unit 0.8 is cut to 0.63.
        if (Physics.Raycast(raycastCenter.transform.position, fwd, out hit, 50))
        {
            float shadowValue = 0.8f / hit.distance;

            if (shadowValue > .63f)
            {
                shadowValue = .63f;
            }
            if (Physics.Raycast(raycast1.transform.position, fwd, out hit))
            {
                shadow.transform.localScale = new Vector3(shadowValue, shadowValue, shadow.transform.localScale.z);
                // Uses the pivot height of the object hit, not the hit point, plus 0.6.
                shadow.transform.position = new Vector3(transform.position.x, hit.transform.position.y + .6f, transform.position.z);
            }
        }
    }

    void FixedUpdate()
    {
        if (inputControl == InputControl.CAN_MOVE)
        {
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                if (!castingMagic)
                {
                    // In FixedUpdate, Time.deltaTime is the fixed step; with speed 10 and a step
                    // of 0.02 the force is 10.
                    body.AddForce(-50 * speed * Time.deltaTime, 0, 0);

                }
            }

            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                if (!castingMagic)
                {
                    body.AddForce(50 * speed * Time.deltaTime, 0, 0);
                }
            }

            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                if (!castingMagic)
                {
                    body.AddForce(0, 0, 50 * speed * Time.deltaTime);
                }
            }

            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                if (!castingMagic)
                {
                    body.AddForce(0, 0, -50 * speed * Time.deltaTime);
                }
            }

            // Sets horizontal velocity straight from the stick and zeroes vertical velocity each
            // step, so while movement is allowed, height changes come from this step's jump and
            // gravity forces.
            body.velocity = new Vector3((Input.GetAxis("LeftJoystickX")) * speed * Time.deltaTime, 0, (Input.GetAxis("LeftJoystickY")) * speed * Time.deltaTime);
        }

        // Force applies while above 70. Starting at 200, the value falls by 0.9 each step, to 77.5
        // after 9 steps and 69.7 after 10, so 10 steps push upward.
        if (jumping && jumpVelocity > 70)
        {
            body.AddForce(Vector3.up * jumpVelocity);
        }
        else
        {
            jumping = false;
        }

        if (!grounded)
        {
            body.AddForce(Vector3.down * gravityVelocity);
        }

        jumpVelocity *= .9f;
        // Gravity grows 3% per step; with gravity 10 it reaches the cap of 90 after about 75
        // steps.
        gravityVelocity *= 1.03f;

        // Snaps a value that has decayed to a tiny number down to zero.
        if (jumpVelocity < .1)
        {
            jumpVelocity = 0;
        }
        if (gravityVelocity > gravity * 9)
        {
            gravityVelocity = gravity * 9;
        }
    }

}
