/*
 * Moves a bullet and resolves what it hits. The layer of the bullet decides its side. Setup takes
 * an angle, settings, an id and a type, and setSettings also resets the flight. Update advances
 * the bullet until its range is spent, and OnTriggerEnter picks the first matching target. Both
 * paths end in Finish, which sets the done flag, may show a hit effect, and then returns the
 * bullet to its pool or destroys it.
 */
using System.Collections.Generic;
using UnityEngine;
using com.torvazo.domain.units.weapons;
using com.torvazo.game.units.enemy;
using com.torvazo.game.units.tanks;

namespace com.torvazo.game.units.bullets
{
    /// <summary>
    /// A bullet flies along its angle while the game runs and is done after its range. A player
    /// bullet hurts the enemies it reaches, an enemy bullet the player's tank and the limousine; each
    /// passes over its own side, and obstacles stop both. A pooled bullet goes back to its pool.
    /// </summary>
    public class BulletController : MonoBehaviour
    {
        /// <summary>
        /// Shows the soldier missile's hit effect where the bullet lands.
        /// </summary>
        [SerializeField]
        private bool _hitParticle;
        /// <summary>
        /// BulletFactory sets this field. When it is null, Finish destroys the object.
        /// </summary>
        public GameObjectPool Pool;

        /// <summary>
        /// The set is static and shared by all bullets, and nothing in this class clears it.
        /// Bullets that share an id, such as one shot's spread, count as one successful shot for
        /// the life of the process.
        /// </summary>
        private static HashSet<string> _successfulShots = new HashSet<string>();
        private Vector3 _direction;
        private float _speed;
        private float _hitRange;
        private float _damage;
        private float _distance;
        private string _bulletId;
        private WeaponType _type;
        private bool _done;

        public void setNormalAngle(float angle)
        {
            Vector2 normal = MathUtil.normalVector(angle);
            _direction = new Vector3(normal.x, normal.y, 0);
            // The rotation is offset by 90, so an angle of 90 gives a z rotation of 0.
            transform.localEulerAngles = new Vector3(0, 0, angle - 90);
        }

        public void setSettings(float speed, float hitRange, float damage)
        {
            _speed = speed;
            _hitRange = hitRange;
            _damage = damage;
            // A pooled bullet keeps its old distance and done flag, so setSettings must be called
            // each time one is taken, or it can stop at once or never move.
            Reset();
        }

        public void setBulletId(string bulletId)
        {
            _bulletId = bulletId;
        }

        public void setType(WeaponType type)
        {
            _type = type;
        }

        public void playSound(WeaponType type)
        {
            switch (type)
            {
                case WeaponType.eFlamethrower:
                    SoundController.instance.Play(SoundType.FlameTrower);
                    break;
                case WeaponType.eLaserCannon:
                    SoundController.instance.Play(SoundType.Laser);
                    break;
                case WeaponType.eShotgun:
                    SoundController.instance.Play(SoundType.Shotgun);
                    break;
                default:
                    SoundController.instance.Play(SoundType.MissleShoot);
                    break;
            }
        }

        public void Reset()
        {
            _distance = 0;
            _done = false;
        }

        void Update()
        {
            if (_done || GameFacade.instance.isPaused())
            {
                return;
            }
            // With speed 10 and a frame of 0.02 s, the step is 0.2 units, so a hitRange of 3
            // finishes after 15 frames, at most one step past the range. While paused, the
            // distance does not grow.
            float step = _speed * Time.deltaTime;
            transform.position += _direction * step;
            _distance += step;
            if (_distance >= _hitRange)
            {
                Finish();
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (_done)
            {
                return;
            }
            // A bullet in any other layer is treated as an enemy bullet.
            bool playerBullet = gameObject.layer == LayerMask.NameToLayer("BulletPlayer");
            bool obstacle = other.gameObject.layer == LayerMask.NameToLayer("Obstacle") || other.gameObject.layer == LayerMask.NameToLayer("ObstacleConst");
            EnemyController enemy = Find<EnemyController>(other);
            TankController tank = Find<TankController>(other);
            LimousineController limousine = Find<LimousineController>(other);
            // The checks run in order: an enemy wins over an obstacle on the same collider. A
            // bullet that touches its own side matches no branch unless the collider is an
            // obstacle, so it flies on.
            if (playerBullet && enemy != null)
            {
                HitEnemy(enemy, obstacle);
                Finish();
            }
            else if (!playerBullet && tank != null)
            {
                tank.hit(_bulletId, _damage);
                Finish();
            }
            else if (!playerBullet && limousine != null)
            {
                limousine.hit(_bulletId, _damage);
                Finish();
            }
            else if (obstacle)
            {
                Finish();
            }
        }

        /// <summary>
        /// Only the collider's object and its immediate parent are searched.
        /// </summary>
        private static T Find<T>(Collider other) where T : Component
        {
            T result = other.GetComponent<T>();
            if (result == null && other.transform.parent != null)
            {
                result = other.transform.parent.GetComponent<T>();
            }
            return result;
        }

        /// <summary>
        /// A shot counts as successful once however many of its bullets hit; a kill counts toward
        /// the medal of its weapon.
        /// </summary>
        private void HitEnemy(EnemyController enemy, bool obstacle)
        {
            // Health is read before the hit, so the kill branch runs only for the blow that takes
            // health from above 0 to 0 or below. A kill through an obstacle-layer collider earns
            // no medal progress.
            bool alive = enemy.health > 0;
            enemy.hit(_bulletId, _damage, _type);
            if (_successfulShots.Add(_bulletId))
            {
                GameFacade.instance.model.numberOfShotsSuccessful++;
            }
            if (!alive || enemy.health > 0 || obstacle)
            {
                return;
            }
            switch (_type)
            {
                case WeaponType.eShotgun:
                    AchievmentController.instance.AddAchievmentProgress(AchievmentType.Shotgun, 1);
                    break;
                case WeaponType.eFlamethrower:
                    AchievmentController.instance.AddAchievmentProgress(AchievmentType.Flamethrower, 1);
                    break;
                case WeaponType.eMissile:
                case WeaponType.eDoubleMissile:
                case WeaponType.eTripleMissile:
                    AchievmentController.instance.AddAchievmentProgress(AchievmentType.Missile, 1);
                    break;
            }
        }

        private void Finish()
        {
            // Setting the flag first makes later triggers and updates do nothing until Reset.
            _done = true;
            if (_hitParticle)
            {
                GameObject particle = ParticleFactory.Instance.GetSoldierMissileHitParticle();
                // The particle factory may have none to give, and then no effect is shown.
                if (particle != null)
                {
                    particle.transform.position = transform.position;
                    particle.SetActive(true);
                    foreach (ParticleSystem system in particle.GetComponentsInChildren<ParticleSystem>())
                    {
                        system.Play();
                    }
                }
            }
            if (Pool != null)
            {
                Pool.DestroyObject(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
