/*
 * Makes the camera follow the player. In NORMAL it tracks X and Z, held inside the current room's
 * boundary objects, which it reads from RoomManager every frame. In SIDESCROLLER it tracks X only.
 * Shake sets NONE so Update leaves the position to the shake tweens, then sets NORMAL when the
 * shake ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverworldCamera : MonoBehaviour
{
    public int cameraDistance;
    public GameObject Player;
    private Rigidbody playerRigidbody;
    public GameObject Boundary;
    public CameraState cameraState;
    private int startDistance;
    private bool shaking;
    private GameObject leftBoundary;
    private GameObject rightBoundary;
    private GameObject frontBoundary;
    private RoomManager roomManager;

    void Start()
    {
        roomManager = GameObject.Find("CurrentRoomCaller").GetComponent<RoomManager>();
        playerRigidbody = Player.GetComponent<Rigidbody>();
        startDistance = cameraDistance;
    }

    // Update is called once per frame
    void Update()
    {
        // Read every frame so the limits change as soon as RoomManager switches rooms.
        leftBoundary = roomManager.leftBoundary;
        rightBoundary = roomManager.rightBoundary;
        frontBoundary = roomManager.frontBoundary;
        if (cameraState == CameraState.NORMAL)
        {
            // X follows the player while they are right of the left boundary; otherwise it is
            // pinned there.
            if (Player.transform.position.x > leftBoundary.transform.position.x)
            {
                gameObject.transform.position = new Vector3(Player.transform.position.x, transform.position.y, transform.position.z);
            }
            else
            {
                gameObject.transform.position = new Vector3(leftBoundary.transform.position.x, transform.position.y, transform.position.z);
            }
            // Inside the right limit, X keeps the value the left check just set; past it, X is
            // pinned to the right boundary, so the right boundary wins if both would apply.
            if (Player.transform.position.x < rightBoundary.transform.position.x)
            {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
            }
            else
            {
                gameObject.transform.position = new Vector3(rightBoundary.transform.position.x, transform.position.y, transform.position.z);
            }
            // The camera sits cameraDistance behind the player but never below the front
            // boundary's Z. With the player at 5, a distance of 10 and the front at -3, -5 is not
            // above -3, so Z becomes -3.
            if (Player.transform.position.z - cameraDistance > frontBoundary.transform.position.z)
            {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, Player.transform.position.z - cameraDistance);
            }
            else
            {
                gameObject.transform.position = new Vector3(transform.position.x, transform.position.y, frontBoundary.transform.position.z);
            }

        }
        if (cameraState == CameraState.SIDESCROLLER)
        {
            gameObject.transform.position = new Vector3(Player.transform.position.x, transform.position.y, transform.position.z);
        }
    }

    void screenShake()
    {
        // Ignores calls while a shake is running.
        if (!shaking)
        {
            StartCoroutine(Shake());
        }
    }

    public IEnumerator Shake()
    {
        shaking = true;
        cameraState = CameraState.NONE;
        // Each target is 0.2 from the current X, so the moves go +0.2, back to start, +0.2, back
        // to start, each over 0.1 seconds to match the waits.
        LeanTween.moveLocalX(gameObject, gameObject.transform.position.x + .2f, .1f);
        yield return new WaitForSeconds(.1f);
        LeanTween.moveLocalX(gameObject, gameObject.transform.position.x - .2f, .1f);
        yield return new WaitForSeconds(.1f);
        LeanTween.moveLocalX(gameObject, gameObject.transform.position.x + .2f, .1f);
        yield return new WaitForSeconds(.1f);
        LeanTween.moveLocalX(gameObject, gameObject.transform.position.x - .2f, .1f);
        yield return new WaitForSeconds(.1f);
        cameraState = CameraState.NORMAL;
        shaking = false;

    }

}
