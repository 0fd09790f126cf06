/*
 * Moves the grounded player between two linked zones when they stand in this trigger.
 * ManageTransition freezes control and walks the player to this zone's first child during a screen
 * fade. It then puts them at the connected zone and walks them to that zone's first child before
 * giving control back. transitionActive and the controller's recentlyLoadedAZone flag stop this
 * zone, or the connected one the player lands in, from starting another transition until the
 * sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingZone : MonoBehaviour
{
    /// <summary>
    /// True while ManageTransition runs, so OnTriggerStay, which fires every physics step, starts
    /// only one copy.
    /// </summary>
    private bool transitionActive;
    public GameObject PlayerObj;
    private GameObject screenTransition;
    private GameObject edgePosition;
    private GameObject landPosition;
    private MainCharacterController charController;
    public GameObject connectedLoadingZone;
    public LoadDirection loadDirection;

    void Start()
    {
        if (transform.GetChild(0) != null)
        {
            edgePosition = transform.GetChild(0).gameObject;
        }
        PlayerObj = GameObject.FindGameObjectWithTag("Player");
        charController = PlayerObj.GetComponentInChildren<MainCharacterController>();
        screenTransition = GameObject.Find("ScreenFade");
    }

    public IEnumerator ManageTransition()
    {
        transitionActive = true;
        charController.DisallowMovement();
        // Set before the teleport and cleared only at the end, so the connected zone's
        // OnTriggerStay does not send the player straight back.
        charController.RecentlyLoaded();
        PlayerObj.GetComponent<Rigidbody>().velocity = Vector3.zero;
        if (loadDirection == LoadDirection.LEFT)
        {
            charController.facingDirection = Direction.LEFT;
        }
        if (loadDirection == LoadDirection.RIGHT)
        {
            charController.facingDirection = Direction.RIGHT;
        }
        yield return new WaitForSeconds(.01f);
        charController.GetComponent<Animator>().SetBool("walking", true);
        screenTransition.GetComponent<Animator>().SetTrigger("load");
        // The tween lasts 1.05 seconds, the same as the following wait, so the walk-out finishes
        // just as the teleport happens.
        LeanTween.move(PlayerObj, edgePosition.transform.position, 1.05f);

        yield return new WaitForSeconds(1.05f);

        GameObject connectedEdge = connectedLoadingZone.transform.GetChild(0).gameObject;
        PlayerObj.transform.position = connectedLoadingZone.transform.position;
        // Cancels every LeanTween tween, not just this one, so the finished walk-out cannot pull
        // the player back toward the old edge.
        LeanTween.cancelAll();

        yield return new WaitForSeconds(.1f);

        LeanTween.move(PlayerObj, connectedEdge.transform.position, 1.1f);
        PlayerObj.transform.position = connectedLoadingZone.transform.position;

        yield return new WaitForSeconds(1.1f);
        charController.HasNotRecentlyLoaded();
        charController.AllowMovement();
        transitionActive = false;
    }

    private void OnTriggerStay(Collider other)
    {
        // Contains matches any tag that includes "Player", not only that exact tag.
        if (other.tag.Contains("Player") && charController.grounded && !transitionActive && !charController.recentlyLoadedAZone)
        {
            StartCoroutine(ManageTransition());
        }
    }
}
