/*
 * Empty base behaviour for unit views, with no fields or logic.
 */
using com.torvazo.domain.units;
using UnityEngine;

namespace com.torvazo.game.units
{
	public class BaseUnitView : MonoBehaviour
	{	
		public BaseUnitView ()
		{
		}
	}
}
