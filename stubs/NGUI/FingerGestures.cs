// Stand-in for the FingerGestures input plugin (beside NGUI): the finger events the game listens
// to. There are no fingers here, so nothing raises them.
using UnityEngine;

public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerMoveEventHandler OnFingerMoveBegin;
}
