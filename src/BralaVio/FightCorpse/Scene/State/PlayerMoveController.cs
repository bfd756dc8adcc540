/*
 * Feeds the on-screen joystick into the player's movement each physics step, and stops the
 * movement once when the stick is released. Pressing the stick switches off the scene's auto
 * flight, and Lock also clears the move state's isMoving flag.
 */
using BrateLix.Scene.Characters;
using BrateLix.Scene.State;
using UnityEngine;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene.SceneData;
using BralaVio.FightCorpse.Scene.Characters.Player;

using BrateLix.Scene;

namespace BralaVio.FightCorpse.Scene.State
{
    public class PlayerMoveController : BaseCharacterState
    {
        private Vector3 movementDirection;
        private float moveSpeed = 0f;
        private PlayerCharacter mPlayerCharacter;
        private JoystickThumb joystickMove;
        private CharacterMoveState mCharacterMoveState;

        void Start()
        {
            if (mPlayerCharacter == null)
            {
                mPlayerCharacter = GetComponent<PlayerCharacter>();
                mCharacterMoveState = GetComponent<CharacterMoveState>();
                // Start expects a Joystick in the scene; without one, reading joystickMove here
                // throws.
                Joystick joystick = GameObject.FindObjectOfType<Joystick>();
                joystickMove = joystick.joystickMove;
            }
        }

        void FixedUpdate()
        {
            if (joystickMove.mPressed)
            {
                if (mPlayerCharacter.isAutoFlight)
                {
                    SceneManager.Instance.CurrentSence.SetAutoFlight(false);
                }
                movementDirection = TileUtil.TranWorldVector(joystickMove.position);
                mPlayerCharacter.OnPlayerMoveByJoy(movementDirection);
            }
            else if (movementDirection != Vector3.zero)
            {
                // A non-zero movementDirection marks that the stick was in use, so the zero
                // direction is sent only on the first step after release, and it is skipped while
                // auto flight is on.
                movementDirection = Vector3.zero;
                if (!mPlayerCharacter.isAutoFlight)
                {
                    mPlayerCharacter.OnPlayerMoveByJoy(movementDirection);
                }
            }
        }

        public override void Lock()
        {
            base.Lock();
            if (mCharacterMoveState != null)
            {
                mCharacterMoveState.isMoving = false;
            }
        }
    }
}
