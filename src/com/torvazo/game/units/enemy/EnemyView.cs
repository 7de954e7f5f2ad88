/*
 * Plays an enemy's destroy particles and detaches them from the enemy, so they live on after the
 * enemy object is destroyed.
 */
using UnityEngine;

namespace com.torvazo.game.units.enemy {
public class EnemyView : MonoBehaviour 
{
	[SerializeField] protected GameObject destroyParticles;

    public virtual void destroy()
	{
		destroyParticles.SetActive(true);
		destroyParticles.particleSystem.Play(true);
		destroyParticles.transform.parent = null;
	}
}
}
