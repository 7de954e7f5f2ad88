/*
 * Base enemy with health, hit handling and destruction, shared by the other enemy types. Hits
 * subtract damage and call destroy at zero. Destroy notifies subscribed vehicles, plays the view
 * effect and sound, raises OnDestroy and removes the parent object. Vehicles that enter this
 * enemy's trigger subscribe here so they can be told when it goes away.
 */
using UnityEngine;

using com.torvazo.domain.units.weapons;
using System.Collections.Generic;

namespace com.torvazo.game.units.enemy
{
    public class EnemyController : MonoBehaviour
    {
        /// <summary>
        /// Vehicles currently inside this enemy's trigger, added and removed by
        /// EnemyVehicleBehaviour.
        /// </summary>
        private List<EnemyVehicleBehaviour> _triggerEnterList = new List<EnemyVehicleBehaviour>();

        public SoundType SoundTypeDestroy = SoundType.ObjectExploding;
        public float health = 1f;
        private string lastHitedBulletId = "empty";

        public event System.Action<EnemyController> OnDestroy;

        /// <summary>
        /// One bullet id does damage once; shared volley ids hit only once, and the id is stored
        /// after a possible destroy. An enemy already destroyed takes no more hits.
        /// </summary>
        public virtual void hit(string bulletId, float damage)
        {
            if (lastHitedBulletId == bulletId || health <= 0) return;

            health -= damage;
            if (health <= 0)
            {
                destroy();
            }

            lastHitedBulletId = bulletId;
        }

        public virtual void hit(string bulletId, float damage, WeaponType type)
        {
            // By default the weapon type is ignored. ObstacleBehaviour overrides this overload to
            // filter shotgun hits.
            hit(bulletId, damage);
        }

        public virtual void destroy()
        {
            // Subscribers are notified first, so their obstacle counts drop before the object is
            // removed.
            notifiacteAboutDestroy();
            GetComponent<EnemyView>().destroy();
            destroySound();

            if (OnDestroy != null)
                OnDestroy(this);

            // Needs a parent transform: the parent and everything under it are destroyed.
            Destroy(transform.parent.gameObject);
        }


        public virtual void destroySound()
        {
            SoundController.instance.Play(SoundTypeDestroy);
        }

        public void subscribeTriggerEnter(EnemyVehicleBehaviour _enemy)
        {
            _triggerEnterList.Add(_enemy);
        }
        public void unsubscribeTriggerEnter(EnemyVehicleBehaviour _enemy)
        {
            _triggerEnterList.Remove(_enemy);
        }


        protected void notifiacteAboutDestroy()
        {
            // Each exitFromTrigger call also unsubscribes its vehicle from this list through
            // unsubscribeTriggerEnter.
            for (int i = 0; i < _triggerEnterList.Count; i++)
            {
                _triggerEnterList[i].exitFromTrigger(this);
            }
        }
    }
}
