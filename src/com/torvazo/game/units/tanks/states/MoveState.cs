/*
 * Moving tank state. Off the editor it follows the joystick: each press turns the hull toward the
 * stick and sets a speed vector, and release unsubscribes and returns to IdleState; in the editor
 * only the arrow keys drive it. Every update moves the tank by the speed vector, clamps its y to
 * the band around the camera limits, and once y passes the level's top it pauses the game and
 * shows the finish view.
 */
using UnityEngine;
using com.torvazo.game.camera;

namespace com.torvazo.game.units.tanks.states
{
    public class MoveState : BaseUnitState
    {
        private float angel = 0;
        private Vector3 speedVector;

        private float normalKeyboardX;
        private float normalKeyboardY;

        private KeyCode lastButtonPressed = KeyCode.S;

        public MoveState(BaseUnitController unitController) : base(unitController)
        {
            ((TankController)this.unitController).startMove();

            if (!Application.isEditor)
            {
                GameFacade.instance.joystick.pressedJoystickEvent += pressedJoystick;
                GameFacade.instance.joystick.upJoystickEvent += upJoystick;
            }
        }

        private void pressedJoystick(Vector2 normal)
        {
            if (GameFacade.instance.isPaused())
            {
                return;
            }

            // Clears any physics motion so only the joystick vector moves the tank.
            this.unitController.rigidbody.velocity = Vector3.zero;
            this.unitController.rigidbody.angularVelocity = Vector3.zero;

            // The hull takes the stick angle less 90 degrees, the same offset rotateTurrent uses.
            this.unitController.transform.localEulerAngles = new Vector3(0, 0, MathUtil.noramlAngle(normal) - 90);

            // Keeps the stick's magnitude, so a half push moves at half speed; the vector stays
            // until the next press or release.
            speedVector =  new Vector3(normal.x, normal.y) * unitController.model.speed;
        }

        private void upJoystick()
        {
            GameFacade.instance.joystick.pressedJoystickEvent -= pressedJoystick;
            GameFacade.instance.joystick.upJoystickEvent -= upJoystick;

            unitController.changeState(new IdleState(unitController));
        }


        public override void update()
        {
            base.update();

            ControllWithKeyboard();

            // Step is deltaTime × 50 × speedVector × speedCoefficient: with deltaTime 0.02, vector
            // (0, 0.1) and coefficient 1 the tank moves 0.1 units up.
            unitController.transform.position += Time.deltaTime * 50 * this.speedVector * ((TankController)unitController).speedCoefficient;

                // y is held between the lowest camera position minus half its height and the
                // highest plus 0.51 of it: min 0, max 20, height 10 gives [-5, 25.1].
                unitController.transform.position = new Vector3(unitController.transform.position.x,
                    Mathf.Min(CameraSettings.instance.getMaxCameraPosition() + CameraSettings.instance.getCameraHeight() * 0.51F, Mathf.Max(unitController.transform.position.y, CameraSettings.instance.getMinCameraPosition() - CameraSettings.instance.getCameraHeight() * 0.5F))
                    , unitController.transform.position.z);

            // Checked after clamping, so the top must lie within the clamped band to be reached.
            if (unitController.transform.position.y > GameFacade.instance.getTopSideLevel())
            {
                GameFacade.instance.pause();
                GameFacade.instance.gameController.ShowCompleteFinishView();
            }
        }

        /// <summary>
        /// Up and Down set a rigidbody velocity of 0.5 along the hull's up axis, Left and Right
        /// turn it 3 degrees per frame, and releasing Up or Down stops it and returns to IdleState.
        /// </summary>
        private void ControllWithKeyboard()
        {
            float angel = 0.1f;

            KeyCode currentKey = KeyCode.A;

            if (Input.GetKey(KeyCode.UpArrow))
            {
                this.unitController.rigidbody.velocity = 0.5f * unitController.transform.up;
                currentKey = KeyCode.UpArrow;
            }

            if (Input.GetKey(KeyCode.DownArrow))
            {
                this.unitController.rigidbody.velocity = -0.5f *  unitController.transform.up;
                currentKey = KeyCode.DownArrow;
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                unitController.transform.localEulerAngles += new Vector3(0, 0, 3);
                currentKey = KeyCode.LeftArrow;
            }

            if (Input.GetKey(KeyCode.RightArrow))
            {
                unitController.transform.localEulerAngles -= new Vector3(0, 0, 3);
                currentKey = KeyCode.RightArrow;
            }

            if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
            {
                this.unitController.rigidbody.velocity = Vector3.zero;
                unitController.changeState(new IdleState(unitController));
            }
        }

    }
}
