/*
 * Holds the destination object whose position a door moves the player to.
 */
using UnityEngine;

public class EnterDoor : MonoBehaviour
{
    public GameObject transformLocation;
}
