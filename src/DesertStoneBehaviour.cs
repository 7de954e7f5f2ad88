/*
 * Acts as a desert obstacle that counts toward the blueprints the desert mission needs. When
 * destroyed it leaves a blueprint pickup in its place.
 */
using UnityEngine;
using com.torvazo.game.field.obstacles;
using com.torvazo.game.units.enemy;
using com.torvazo.domain.level.elements.obstacles;

public class DesertStoneBehaviour : EnemyController
{
    
	private void Start ()
	{
		// Each stone adds one required plan to the mission's count.
		DesertSpecialMission.Instance.AddPlanNeed ();
	}
    
	public override void destroy ()
	{
		// Spawns the blueprint pickup at the stone's position before the stone itself is removed.
		GameObject obj = (GameObject)(Instantiate (ObstaclesFactory.instance.GetDesertObstacle (ObstacleDesert.eBluePrint)));
		obj.transform.position = transform.position;
		Destroy (gameObject);
	}
}
