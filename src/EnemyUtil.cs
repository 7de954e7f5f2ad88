/*
 * Spawns bullets for a weapon shot by copying a bullet prefab at a turret position, with
 * `WeaponInfo` supplying speed, hit range and damage. A shotgun becomes a fan of pellets that
 * share one id. Every other weapon type becomes a single bullet with its own id.
 */
using UnityEngine;
using System;
using com.torvazo.domain.units.weapons;
using com.torvazo.game.units.bullets;

public class EnemyUtil {

    public static void initNewBullet(float angle, GameObject bullet, Vector3 turretStartPosition, WeaponType type, WeaponInfo weaponInfo)
    {
        if (type != WeaponType.eShotgun)
        {
            initDefaultBullet(bullet, angle, turretStartPosition, weaponInfo);
        }
        else
        {
            initShotgunBullet(bullet, angle, turretStartPosition, weaponInfo);
        }
    }

    private static void initDefaultBullet(GameObject _bullet,float angle, Vector3 turretStartPosition, WeaponInfo weaponInfo)
    {
        GameObject newBullet = UnityEngine.Object.Instantiate(_bullet, turretStartPosition, Quaternion.identity) as GameObject;

        var bullet = newBullet.GetComponent<BulletController>();
        bullet.setNormalAngle(angle);
        bullet.setSettings(weaponInfo.speed, weaponInfo.hitRange, weaponInfo.damage);
        // Each default bullet gets a new id, so a target sees every shot as a separate hit.
        bullet.setBulletId(Guid.NewGuid().ToString());

        newBullet.SetActive(true);
    }

    private static void initShotgunBullet(GameObject _bullet, float angle, Vector3 turretStartPosition, WeaponInfo weaponInfo)
    {
        // All pellets share one id, so a target whose hit ignores a repeated id, as
        // EnemyController.hit does, takes damage from the volley once.
        string guid = Guid.NewGuid().ToString();
        // i runs -10, -8, … 10, which makes 11 pellets 2 degrees apart. With angle 90 they spread
        // from 80 to 100 degrees.
        for (int i = -10; i <= 10; i += 2)
        {
            GameObject newBullet = UnityEngine.Object.Instantiate(_bullet, turretStartPosition, Quaternion.identity) as GameObject;
            var bullet = newBullet.GetComponent<BulletController>();
            bullet.setNormalAngle(angle + i);
            bullet.setSettings(weaponInfo.speed, weaponInfo.hitRange, weaponInfo.damage);
            bullet.setBulletId(guid);
            
            newBullet.SetActive(true);
        }
    }

   
}
