/*
 * Turns the object about its vertical axis as the mouse drags over it.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene
{
    /// <summary>
    /// 防御塔选中交互 
    /// </summary>
    public class PlayerDrag : MonoBehaviour
    {
        Vector3 downVet3;
        Vector3 dragVet3;
        Vector3 moveVet3;
        private void OnMouseDown()
        {
            downVet3 = Input.mousePosition;
        }

        private void OnMouseDrag()
        {
            dragVet3 = Input.mousePosition;
            // Taking only the change since the previous drag event, then moving the start point
            // forward, turns by per-event motion; dragging 10 pixels right rotates −10 degrees.
            moveVet3 =downVet3-dragVet3;
            downVet3 = dragVet3;

            transform.Rotate(new Vector3(0,moveVet3.x, 0));
        }

    }
}
