/*
 * Each frame, finds the three boundary objects under the parent of the current room, which
 * RoomSetTrigger sets; OverworldCamera reads them to limit its position.
 */
using UnityEngine;

public class RoomManager : MonoBehaviour
{
    public GameObject room;
    public GameObject roomParent;
    public GameObject leftBoundary;
    public GameObject rightBoundary;
    public GameObject frontBoundary;

    private void Update()
    {
        // The room's parent must have children with exactly these names, or Find fails.
        roomParent = room.transform.parent.gameObject;
        leftBoundary = roomParent.transform.Find("leftBoundary").gameObject;
        rightBoundary = roomParent.transform.Find("rightBoundary").gameObject;
        frontBoundary = roomParent.transform.Find("frontBoundary").gameObject;


    }
}
