/*
 * Enemy whose two-argument hit only forwards to EnemyController unchanged.
 */
using UnityEngine;

using com.torvazo.domain.units.weapons;
using com.torvazo.game.units.enemy;

public class LimousineController : EnemyController
{
    public override void hit(string bulletId, float damage)
    {
        base.hit(bulletId, damage);
    }
}
