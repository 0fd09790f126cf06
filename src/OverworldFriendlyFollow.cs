/*
 * Makes a companion replay the player's path. After a 0.5-second startDelay, each frame it takes
 * one position from MainCharacterController.userInputs and jumps to it, so it stays as many frames
 * behind as positions built up during the delay. It plays its walk animation from raw player
 * input, faces the player with a 0.05 margin, and places a drop shadow the same way the controller
 * does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverworldFriendlyFollow : MonoBehaviour
{
    public float speed;
    private Direction facingDirection;
    private Direction checkDirection;
    private GameObject player;
    private bool touchedPlayerRadius;
    private bool cooldown;
    private Vector3 targetPosition;
    public bool grounded;
    private Animator anim;
    public GameObject raycast1;
    public GameObject raycast2;
    public GameObject raycastCenter;
    public GameObject shadow;
    private RaycastHit hit;
    public int gravity = 0;
    public float jumpheightDefault;
    private float jumpVelocity;
    private float gravityVelocity;
    private Rigidbody body;
    private bool jumping;
    private bool moving;
    private Vector3 currUserInput;
    private Vector3 movementCheck;
    private Vector3 movementCheck2;
    private MainCharacterController mainCharController;

    void Start()
    {
        // Started before the lookups below; moving stays false for 0.5 seconds while the player's
        // queue fills.
        StartCoroutine(startDelay());
        anim = GetComponentInChildren<Animator>();
        player = GameObject.Find("Protagonist");
        body = GetComponent<Rigidbody>();
        mainCharController = player.GetComponentInChildren<MainCharacterController>();
    }


    // Update is called once per frame
    void Update()
    {

        movementCheck = gameObject.transform.position;
        if (moving)
        {
             // Needs at least one queued position, since Queue.Dequeue throws on an empty queue;
             // one is added and one removed per frame, so the lag stays the same.
             currUserInput = mainCharController.userInputs.Dequeue();
             gameObject.transform.position = currUserInput;
        }

        // Walking follows the player's input, not this object's own movement, so it also plays
        // during the start delay.
        if (Input.GetAxis("LeftJoystickX") > 0.3f || Input.GetAxis("LeftJoystickX") < -0.3f || Input.GetAxis("LeftJoystickY") > 0.3f || Input.GetAxis("LeftJoystickY") < -0.3f || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
        {

            anim.SetBool("walking", true);
        }
        else
        {
            anim.SetBool("walking", false);
        }

        // With its own X at 1.00, a player at 1.04 gives RIGHT and one at 1.06 gives LEFT, so
        // differences under 0.05 do not flip it to LEFT.
        if (player.transform.position.x <= gameObject.transform.position.x + .05f)
        {
            facingDirection = Direction.RIGHT;
        }
        else if (player.transform.position.x > gameObject.transform.position.x + .05f)
        {
            facingDirection = Direction.LEFT;
        }

        if (checkDirection != facingDirection)
        {
            if (facingDirection == Direction.RIGHT && checkDirection == Direction.LEFT)
            {
                LeanTween.rotate(gameObject, new Vector3(gameObject.transform.rotation.eulerAngles.x, 0, gameObject.transform.rotation.eulerAngles.z), .2f);
            }
            else if (facingDirection == Direction.LEFT && checkDirection == Direction.RIGHT)
            {
                // Turns to yaw 180 here, where the player and enemy use 179.5.
                LeanTween.rotate(gameObject, new Vector3(gameObject.transform.rotation.eulerAngles.x, 180, gameObject.transform.rotation.eulerAngles.z), .2f);
            }
        }
        checkDirection = facingDirection;


        Vector3 fwd = transform.TransformDirection(Vector3.down);

        if (Physics.Raycast(raycastCenter.transform.position, fwd, out hit, 50))
        {

            // Same size rule as the player's shadow: 0.8 over the distance, capped at 0.63, placed
            // 0.7 above the pivot of the object hit.
            float shadowValue = 0.8f / hit.distance;

            if (shadowValue > .63f)
            {
                shadowValue = .63f;
            }
            if (Physics.Raycast(raycast1.transform.position, fwd, out hit))
            {
                shadow.transform.localScale = new Vector3(shadowValue, shadowValue, shadow.transform.localScale.z);
                shadow.transform.position = new Vector3(transform.position.x, hit.transform.position.y + .7f, transform.position.z);
            }
            }
            // Runs even when the centre ray hits nothing, so the shadow follows on X and Z and
            // keeps its last height.
            shadow.transform.position = new Vector3(transform.position.x, shadow.transform.position.y, transform.position.z);

    }

    /// <summary>
    /// Keeps moving false for 0.5 seconds, then lets Update start taking positions from the queue.
    /// </summary>
    public IEnumerator startDelay()
    {
        moving = false;
        yield return new WaitForSeconds(.5f);
        moving = true;
    }
    void FixedUpdate()
    {
    }

        /// <summary>
        /// Holds cooldown true for 0.3 seconds.
        /// </summary>
        public IEnumerator moveCooldown()
        {
            cooldown = true;
            yield return new WaitForSeconds(.3f);
            cooldown = false;
        }
    }
