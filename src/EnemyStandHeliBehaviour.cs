/*
 * Replaces the inherited behaviour: inside firing distance it only turns toward the player and
 * fires.
 */
using UnityEngine;

public class EnemyStandHeliBehaviour : EnemyHeliBehaviour {

    protected override void behaviour()
    {
        if(_model.distanceToPlayer < _model.minDistanceFire)
        {
            rotateVechicleMove(VectorUtils.calculateAngle(_player.position,_myTransform.position));
            fire();
        }
    }
}
