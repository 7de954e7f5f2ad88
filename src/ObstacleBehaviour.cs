/*
 * Enemy that ignores three-argument hits from the shotgun weapon type and passes every other hit
 * to EnemyController. The two-argument hit is not filtered.
 */
using UnityEngine;
using com.torvazo.game.units.enemy;
using com.torvazo.domain.units.weapons;

public class ObstacleBehaviour : EnemyController {

    public override void hit(string bulletId, float damage, WeaponType type)
    {
        if (type == WeaponType.eShotgun) return;

        base.hit(bulletId, damage, type);
    }
}
