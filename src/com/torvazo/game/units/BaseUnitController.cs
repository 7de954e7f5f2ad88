/*
 * Base for unit behaviours. Each Unity frame, unless the game is paused, it runs the current
 * state's update, then the model's update, then the subclass hook. States are plain objects that
 * hold their controller and are swapped by changeState. A null state is skipped, but a subclass
 * must set _model before the first frame, because model.update() is called without a check.
 */
using com.torvazo.domain.units;
using UnityEngine;

namespace com.torvazo.game.units
{
	public class BaseUnitController : MonoBehaviour
	{
		protected BaseUnitState state;
		public Unit model { get { return _model; } }
		protected Unit _model;		
			

		public void changeState(BaseUnitState newState)
		{
			state = newState;
		}

		private void Update()
		{
			if (GameFacade.instance.isPaused()) return;
			
			if (state != null)
            {
                state.update();
            }
            
            model.update();
            // Subclass hook, run last after the state and the model.
            update();
		}

		protected virtual void update()
		{
			
		}
	}

	public class BaseUnitState
	{
		public BaseUnitController unitController { get; set; }

		public BaseUnitState(BaseUnitController unitController)
		{
			this.unitController = unitController;
		}

		public virtual void update()
        {
            
		}		
    }
}
