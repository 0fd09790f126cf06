/*
 * Shared enums for facing and load direction, camera mode, movement permission and completion
 * state.
 */
using UnityEngine;

public enum Direction
{
    NONE,
    LEFT,
    RIGHT
}

public enum LoadDirection
{
    UP,
    DOWN,
    LEFT,
    RIGHT
}

public enum CameraState { NORMAL, SIDESCROLLER, CUTSCENE, NONE }
public enum InputControl { CAN_MOVE, CANNOT_MOVE }
public enum State { DONE, NOT_DONE }
