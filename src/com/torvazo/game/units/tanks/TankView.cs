/*
 * Draws the player tank and spawns its shots. Awake caches the tracks' particle child, the
 * turret's muzzle point and the TankController. Each frame it advances the controller's _lastFire
 * timer, swings the turret back to zero once over a second passes without firing, and aligns both
 * trail emitters with the hull. initNewBullet picks a spawn pattern from the weapon type, resets
 * the timer, counts the shot and adds a muzzle effect under the turret.
 */
using UnityEngine;
using System;
using com.torvazo.game.units.bullets;
using com.torvazo.domain.units.weapons;

namespace com.torvazo.game.units.tanks
{
    public class TankView : BaseUnitView
    {
        /// <summary>
        /// Its children with sprite animators are the track animations; its child named particles
        /// holds the track emitters.
        /// </summary>
        [SerializeField]
        private GameObject cats;
        [SerializeField]
        private GameObject turrent;

        private GameObject turrentStartPoint;
        private GameObject catsParticles;

        [SerializeField]
        private GameObject[] bullets;
        [SerializeField]
        private GameObject[] bulletShots;

        [SerializeField]
        private ParticleSystem trailTank;
        [SerializeField]
        private ParticleSystem trailTank2;

        private TankController controller;

        private Transform _myTransform;
        void Awake()
        {
            // Both child names must exist under the assigned objects, or FindChild returns null
            // and gameObject throws here.
            catsParticles = cats.transform.FindChild("particles").gameObject;
            turrentStartPoint = turrent.transform.FindChild("startPoint").gameObject;
            controller = GetComponent<TankController>();
            _myTransform = transform;
        }

        void Update()
        {
            checkTurretPos();
            ConvertRotation();
        }

        void checkTurretPos()
        {
            // The timer lives on the controller and is set back to 0 by initNewBullet, so the
            // turret only recentres after a second without firing.
            controller._lastFire += Time.deltaTime;

            if (controller._lastFire > 1f)
            {
                // Euler z lies in [0, 360). A negative step makes MoveTowards move away from zero,
                // so 300 grows toward 360, which Unity reads back near 0; angles up to 180 shrink
                // toward 0. Either way the turret turns 100 degrees per second the shorter way.
                if (turrent.transform.localEulerAngles.z > 180f)
                {
                    turrent.transform.localEulerAngles = Vector3.MoveTowards(turrent.transform.localEulerAngles, Vector3.zero, -100f * Time.deltaTime);
                }
                else
                {
                    turrent.transform.localEulerAngles = Vector3.MoveTowards(turrent.transform.localEulerAngles, Vector3.zero, 100f * Time.deltaTime);
                }
            }
        }

        private void ConvertRotation()
        {
            // Converts the hull's z angle to radians, mirrored and offset by 50 degrees. For
            // example, z = 50 gives 0 and z = 140 gives -90 degrees, about -1.571.
            float rotation = (50 - _myTransform.localEulerAngles.z) * Mathf.Deg2Rad;
            trailTank.startRotation = rotation;
            trailTank2.startRotation = rotation;
        }

        /// <summary>
        /// Plays every track animator and turns on emission of every emitter under the particles
        /// child; stopMoveAnimation reverses both.
        /// </summary>
        public void playMoveAnimation()
        {
            foreach (Transform t in cats.transform)
            {
                if (t.GetComponent<tk2dSpriteAnimator>() != null)
                {
                    t.GetComponent<tk2dSpriteAnimator>().Play();
                }
            }

            foreach (Transform t in catsParticles.transform)
            {
                if (t.particleSystem != null)
                {
                    t.particleSystem.enableEmission = true;
                }
            }


        }

        public void stopMoveAnimation()
        {
            foreach (Transform t in cats.transform)
            {
                if (t.GetComponent<tk2dSpriteAnimator>() != null)
                {
                    t.GetComponent<tk2dSpriteAnimator>().Stop();
                }
            }

            foreach (Transform t in catsParticles.transform)
            {
                if (t.particleSystem != null)
                {
                    t.particleSystem.enableEmission = false;
                }
            }
        }


        /// <summary>
        /// The turret is a child of the hull, so the hull's z is subtracted: angel 180 with the
        /// hull at 30 gives a local z of 60.
        /// </summary>
        public void rotateTurrent(float angel)
        {
            turrent.transform.localEulerAngles = new Vector3(0, 0, angel - 90 - transform.localEulerAngles.z);
        }

        public void initNewBullet(float angle)
        {
            // Shotgun spawns a spread, double and triple missiles spawn 2 or 3 bullets, and every
            // other type spawns one bullet from bullets[(int)type].
            WeaponType type = controller.weapon.type;

            controller._lastFire = 0;

            if (type == WeaponType.eShotgun)
            {
                initShotgunBullet(angle);
            }
            else
            {
                if (type == WeaponType.eDoubleMissile || type == WeaponType.eTripleMissile)
                {
                    if (type == WeaponType.eDoubleMissile)
                    {
                        initMassBullet((int) type, angle, 2);
                    }
                    else
                    {
                        initMassBullet((int) type, angle, 3);
                    }
                }
                else
                {

                 
                    initDefaultBullet((int) type, angle);
                }
            }

            GameFacade.instance.model.numberOfShots++;

            initShotParticles((int)type, turrent, turrentStartPoint.transform.position, angle);
        }

        /// <summary>
        /// Always spawns prefab bullets[0], whatever type is passed. Bullets fan out 10 degrees
        /// apart from angle: a triple at 45 fires at 45, 55 and 65.
        /// </summary>
        void initMassBullet(int type, float angle, int maxBullet)
        {
            type = 0;
            // One id shared by every bullet of the volley, while initDefaultBullet gives each shot
            // its own.
            string groupameID = Guid.NewGuid().ToString();

            int delta = 10;

            for (int i = 0; i < maxBullet; i++)
            {
                GameObject go = Instantiate(bullets[type], turrentStartPoint.transform.position, Quaternion.identity) as GameObject;

                BulletController bc = go.GetComponent<BulletController>();
                bc.setNormalAngle(angle + (delta * i));
                bc.setSettings(controller.weapon.speed, controller.weapon.hitRange, controller.weapon.damage);
                bc.setBulletId(groupameID);
                bc.setType(controller.weapon.type);
                bc.playSound(controller.weapon.type);

                go.layer = LayerMask.NameToLayer("BulletPlayer");
                go.SetActive(true);
            }
        }
       
        void initDefaultBullet(int type, float angle)
        {
            GameObject go = Instantiate(bullets[type], turrentStartPoint.transform.position, Quaternion.identity) as GameObject;

            BulletController bc = go.GetComponent<BulletController>();
            bc.setNormalAngle(angle);
            bc.setSettings(controller.weapon.speed, controller.weapon.hitRange, controller.weapon.damage);
            bc.setBulletId(System.Guid.NewGuid().ToString());
            bc.setType(controller.weapon.type);

            bc.playSound(controller.weapon.type);

            go.layer = LayerMask.NameToLayer("BulletPlayer");
            go.SetActive(true);

        }

        void initShotgunBullet(float angle)
        {
            string groupameID = Guid.NewGuid().ToString();
            // i runs from -20 to 20 in steps of 2, giving 21 pellets spread over 40 degrees around
            // angle.
            for (int i = -20; i <= 20; i += 2)
            {
                // Each pellet's speed and range are scaled by the same random factor between 0.6
                // and 1.1; damage is not scaled.
                float random = UnityEngine.Random.Range(0.6F, 1.1F);

                GameObject go = Instantiate(bullets[1], turrentStartPoint.transform.position, Quaternion.identity) as GameObject;

                BulletController bc = go.GetComponent<BulletController>();
                bc.setNormalAngle(angle + i);
                bc.setSettings(controller.weapon.speed * random, controller.weapon.hitRange * random, controller.weapon.damage);
                bc.setBulletId(groupameID);
                bc.setType(controller.weapon.type);
                go.layer = LayerMask.NameToLayer("BulletPlayer");
                go.SetActive(true);

            }

            // One sound for the whole volley, instead of a playSound call per pellet.
            SoundController.instance.Play(SoundType.Shotgun);
        }

        public void initShotParticles(int type, GameObject parent, Vector3 position, float angle)
        {
            // Types 4 and 5 reuse effect 0.
            if (type == 4 || type == 5)
            {
                type = 0;
            }

            GameObject go = Instantiate(bulletShots[type], Vector3.zero, Quaternion.identity) as GameObject;

            // Parented to the turret so the effect follows it, offset 0.4 toward negative z, and
            // turned by the same angle - 90 used for the turret.
            go.transform.parent = parent.transform;
            go.transform.position = position + new Vector3(0, 0, -0.4F);

            go.transform.localEulerAngles += new Vector3(0, 0, angle - 90);

            go.SetActive(true);

            go.GetComponent<ParticleSystem>().Play(true);
        }

    }
}
