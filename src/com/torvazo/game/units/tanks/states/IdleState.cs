/*
 * Idle tank state: creating it stops the tank and subscribes to joystick presses. The first press
 * while the game is not paused, or in the editor any key press, unsubscribes and switches the
 * controller to a new MoveState.
 */
using System;
using UnityEngine;

namespace com.torvazo.game.units.tanks.states
{
	public class IdleState : BaseUnitState
	{
		public IdleState(BaseUnitController unitController)
			: base(unitController)
		{
			((TankController) this.unitController).stopMove();

			GameFacade.instance.joystick.pressedJoystickEvent += new Action<Vector2>(pressedJoystick);
		}

		private void pressedJoystick(Vector2 normals)
		{
			if (GameFacade.instance.isPaused())
			{
				return;
			}

			// A new delegate over the same method and target compares equal, so this removes the
			// one added in the constructor; unsubscribing first keeps this old state from reacting
			// to later presses.
			GameFacade.instance.joystick.pressedJoystickEvent -= new Action<Vector2>(pressedJoystick);
			unitController.changeState(new MoveState(unitController));
		}

		public override void update()
		{
			base.update();

			if (Application.isEditor && Input.anyKeyDown)
			{
				GameFacade.instance.joystick.pressedJoystickEvent -= new Action<Vector2>(pressedJoystick);
				unitController.changeState(new MoveState(unitController));
			}
		}

	}
}
