/*
 * Singleton that pools the soldier missile hit effect. Awake publishes the instance, and
 * GameController.Start calls InitFactory before any effect is requested.
 */
using UnityEngine;

public class ParticleFactory : MonoBehaviour 
{
    private static ParticleFactory _instance;
    public static ParticleFactory Instance
    {
        get
        {
            return _instance;
        }
    }
    public ParticleFactory()
	{
	}

    public void Awake()
    {
        _instance = this;
    }

    private GameObjectPool _soldierMissileHitParticlePool;
    public void InitFactory()
    {
        _soldierMissileHitParticlePool = new GameObjectPool(Resources.Load("prefabs/bullets/particle/soldier missile/HitAnimation") as GameObject, 5, true);
    }

    public GameObject GetSoldierMissileHitParticle()
    {
        GameObject go = _soldierMissileHitParticlePool.GetGameObject();
        // Each pooled object is tagged with its pool so ParticleBehaviour can return it; a null
        // from the pool is passed through unchanged.
        if (go != null)
        {
            go.GetComponent<ParticleBehaviour>().Pool = _soldierMissileHitParticlePool;
        }
        return go;
    }

}
