/*
 * Makes its own object RoomManager's current room when a Player-tagged collider enters its
 * trigger, so the camera uses this room's boundaries from the next frame.
 */
using UnityEngine;

public class RoomSetTrigger : MonoBehaviour
{
    private RoomManager roomCaller;
    private GameObject roomCallerObj;

    // Start is called before the first frame update
    void Start()
    {
        roomCallerObj = GameObject.Find("CurrentRoomCaller");
        roomCaller = roomCallerObj.GetComponent<RoomManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            roomCaller.room = gameObject;
        }
    }
}
