/*
 * Declares an axis choice and the stages of a touch-driven control state machine.
 */
using UnityEngine;

public enum ConstraintAxis
{
    X,
    Y,
    Z
}

public enum ControlState
{
    WaitingForFirstTouch,
    WaitingForSecondTouch,
    MovingCharacter,
    WaitingForMovement,
    ZoomingCamera,
    RotatingCamera,
    WaitingForNoFingers
}
