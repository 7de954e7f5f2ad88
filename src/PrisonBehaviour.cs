/*
 * Represents a jungle prison that registers itself with the jungle mission. Prisoners report
 * themselves to it through AddPrisoner. The first destroy call swaps to the broken sprite, hides
 * every registered prisoner, plays the explosion effects and tells the mission one prison is gone.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvazo.game.units.enemy;

public class PrisonBehaviour : EnemyController
{
		public tk2dSprite _sprite;
		[SerializeField]private ParticleSystem _destroyParticle;
		public List<tk2dSprite> _prisoner = new List<tk2dSprite> ();
		private bool _destroy;
		private string spriteName = "prisonBreak";

		private void Start ()
		{
				JungleSpecialMission.Instance.AddPrison ();
				_destroy = false;
		}

		public void AddPrisoner (tk2dSprite sprite)
		{
				_prisoner.Add (sprite);
		}

		public override void destroy ()
		{
				// Guards against a second hit counting the same prison twice in the mission.
				if (_destroy)
						return;
				_destroy = true;
				JungleSpecialMission.Instance.RemovePrison ();
				// Only the sprite changes; the prison object itself stays in the scene.
				_sprite.SetSprite (spriteName);
				for (int i = 0; i < _prisoner.Count; i++) {
						_prisoner [i].gameObject.SetActive (false);
				}
				_destroyParticle.Play ();
        SoundController.instance.Play(SoundType.ObjectExploding);
	}
}
