/*
 * Hands out the enemies' bullets from one pool per bullet kind, each filled from a prefab under
 * "prefabs/bullets/enemy/". Awake registers the component as the static Instance, and InitFactory
 * must run after it and before any getter, or Get reaches a null pool. Every getter goes through
 * Get, which tags the bullet with the pool it came from so that BulletController returns it there
 * when it finishes.
 */
using UnityEngine;
using com.torvazo.game.units.bullets;

/// <summary>
/// Pools of the enemies' bullets, filled from the bullet prefabs under Resources.
/// </summary>
public class BulletFactory : MonoBehaviour
{
    private static BulletFactory _instance;
    private GameObjectPool _missilePool;
    private GameObjectPool _shotgunPool;
    private GameObjectPool _missileEnemyPool;
    private GameObjectPool _laserPool;
    private GameObjectPool _napalmPool;
    private GameObjectPool _soldierPool;

    public static BulletFactory Instance
    {
        get { return _instance; }
    }

    public void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// The soldiers' pool is fixed in size, so a soldier holds fire while all its bullets fly.
    /// </summary>
    public void InitFactory()
    {
        // The counts and lock flags go unchanged to GameObjectPool, and the names give prefab
        // paths such as "prefabs/bullets/enemy/laser".
        _missilePool = CreatePool("missile", 10, false);
        _shotgunPool = CreatePool("shotgun", 22, false);
        _missileEnemyPool = CreatePool("missileEnemy", 10, false);
        _laserPool = CreatePool("laser", 5, false);
        _napalmPool = CreatePool("napalm", 10, false);
        _soldierPool = CreatePool("soldier", 10, true);
    }

    private GameObjectPool CreatePool(string name, int count, bool lockCount)
    {
        return new GameObjectPool(Resources.Load("prefabs/bullets/enemy/" + name) as GameObject, count, lockCount);
    }

    public GameObject GetMissileBullet()
    {
        return Get(_missilePool);
    }

    public GameObject GetShootGunBullet()
    {
        return Get(_shotgunPool);
    }

    public GameObject GetMissileEnemyBullet()
    {
        return Get(_missileEnemyPool);
    }

    public GameObject GetLaserBullet()
    {
        return Get(_laserPool);
    }

    public GameObject GetNapalmBullet()
    {
        return Get(_napalmPool);
    }

    public GameObject GetSoldierBullet()
    {
        return Get(_soldierPool);
    }

    private GameObject Get(GameObjectPool pool)
    {
        GameObject bullet = pool.GetGameObject();
        // The pool can return null, so callers of the getters must check for null as well.
        if (bullet != null)
        {
            // Without this tag the bullet would be destroyed in Finish instead of returned to the
            // pool.
            bullet.GetComponent<BulletController>().Pool = pool;
        }
        return bullet;
    }
}
