// Stand-in for the FingerGestures input plugin (beside NGUI): the finger events the game listens
// to. There are no fingers here: Tap raises a finger's down and up at a screen point, as a tap does.
using UnityEngine;

public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerMoveEventHandler OnFingerMoveBegin;

    /// <summary>A finger put down at fingerPos and lifted again; a listener's exception is logged, as the engine logs one thrown in an Update.</summary>
    public static void Tap(Vector2 fingerPos)
    {
        try
        {
            if (OnFingerDown != null) OnFingerDown(0, fingerPos);
            if (OnFingerUp != null) OnFingerUp(0, fingerPos, 0.1f);
        }
        catch (System.Exception e) { Debug.LogException(e); }
    }
}
