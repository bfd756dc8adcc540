/*
 * Lets code that holds only a drop's GameObject reach its DropItem.
 */
using UnityEngine;
namespace BralaVio.FightCorpse.Scene.Drop
{
    public class DropItemType : MonoBehaviour
    {
        public DropItem classType;
    }
}
