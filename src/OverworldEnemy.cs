/*
 * Chases the player once they are seen. While the player is inside the trigger and no alert is
 * running, Alert sets spotted for 3.5 seconds, then waits a 2-second cooldown. While spotted,
 * Update moves toward the player on the XZ plane at its own height and tweens its facing toward
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverworldEnemy : MonoBehaviour
{
    public float speed;
    private Direction facingDirection;
    private Direction checkDirection;
    private GameObject player;
    private bool spotted;
    private Vector3 targetPosition;
    private bool runningCoroutine;
    private bool runningWanderCoroutine;

    // Start is called before the first frame update
    void Start()
    {
        // Finds the player by the object name "Protagonist", not by tag.
        player = GameObject.Find("Protagonist");
    }

    // Update is called once per frame
    void Update()
    {
        if (spotted)
        {

            // Moves toward the target set on the previous frame, then refreshes the target at the
            // enemy's own Y so it never climbs or sinks.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
            targetPosition = new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z);
            // A player at or left of the enemy's X gives RIGHT, which the tween below maps to yaw
            // 0; otherwise LEFT, which maps to 179.5.
            if (player.transform.position.x <= gameObject.transform.position.x)
            {
                facingDirection = Direction.RIGHT;
            }
            else if (player.transform.position.x > gameObject.transform.position.x)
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
                    LeanTween.rotate(gameObject, new Vector3(gameObject.transform.rotation.eulerAngles.x, 179.5f, gameObject.transform.rotation.eulerAngles.z), .2f);
                }
            }
            checkDirection = facingDirection;

        }
    }

    /// <summary>
    /// Fires the named trigger on the first child's Animator.
    /// </summary>
    public void setEnemyAnimation(string a)
    {
        transform.GetChild(0).GetComponent<Animator>().SetTrigger(a);
    }

    public IEnumerator Alert()
    {
        // Stays true for the full 5.5 seconds of chase and cooldown, which blocks OnTriggerStay
        // from starting another Alert.
        runningCoroutine = true;
        spotted = true;
        GetComponentInChildren<Animator>().SetBool("moving", true);
        yield return new WaitForSeconds(3.5f);
        GetComponentInChildren<Animator>().SetBool("moving", false);
        spotted = false;
        // The enemy stands still for 2 seconds, then can be alerted again if the player is still
        // inside.
        yield return new WaitForSeconds(2f);
        runningCoroutine = false;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && !runningCoroutine)
        {
            StartCoroutine(Alert());
        }
    }
}
