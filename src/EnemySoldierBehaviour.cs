/*
 * Runs a soldier that walks while the player is within distanceToWait, stops to shoot once
 * reloaded, and dies on touching the Player. behaviour swaps between Move and Idle, with a
 * 0.1-second coroutine delay before walking again. fire aims the body with rotateVechicleFire,
 * then initBullet takes a pooled bullet from BulletFactory and configures it from _model.weapon.
 */
using UnityEngine;
using System.Collections;
using com.torvazo.game.units.bullets;

public class EnemySoldierBehaviour : EnemyVehicleBehaviour {
    
    /// <summary>
    /// Idle starts walking only below this distance, and walking ends once the player is beyond it.
    /// </summary>
    public float distanceToWait  = 1;
    public bool enemyWalk = true;

    protected override void Start()
    {
        base.Start();
        
        // A soldier that does not walk never reaches isHeroVisible in behaviour, so it is woken
        // here instead.
        if(enemyWalk == false)
        {
            _model.sleep = false;
        }
    }

    protected override void rotateVechicleMove(float angle) {
        // Maps an angle a to z = 90 - a, while rotateVechicleFire uses a - 90.
        _myTransform.localEulerAngles = new Vector3(0, 0, 90 - angle);
    }
    
    protected void rotateVechicleFire(float angle) {
        _myTransform.localEulerAngles = new Vector3(0, 0, angle - 90);
    }
    
    protected override void behaviour() {
         if(_model.distanceToPlayer < _model.maxDistanceWork)
        {
            if(_view.renderObject.renderer.isVisible && enemyWalk)
            {
                isHeroVisible();
            }
        }
        if(_model.sleep == true)
        {
            return;
        }
        if (_model.currentState == EnemyVehicleBehaviour.State.Move && _model.lastFireTime > 0.2f &&enemyWalk)
        {
            rotateVechicleMove(VectorUtils.calculateAngle(_myTransform.position,_player.position));
            checkBox();
            _myTransform.Translate(new Vector3(0,1,0) * Time.deltaTime * _model.speed * coefSpeed);
            // Walking stops when the player is farther than distanceToWait or when the weapon has
            // reloaded, so Idle can fire.
            if (_model.distanceToPlayer > distanceToWait|| _model.lastFireTime > Model.weapon.reloadTime)
            {
                 changeState(State.Idle);
            }
        }
        if(_model.currentState == EnemyVehicleBehaviour.State.Idle)
        {
            if(_model.distanceToPlayer < distanceToWait && enemyWalk)
            {
                // Starts a new coroutine on each frame this holds while the state is Idle, and
                // each one switches to Move 0.1 seconds later.
                StartCoroutine(ChangeToMoveState());
            }
            if(_model.distanceToPlayer < _model.minDistanceFire) {
                fire();
            }
        }
        _model.lastFireTime += Time.deltaTime;
    }

    private IEnumerator ChangeToMoveState()
    {
        yield return new WaitForSeconds(0.1f);
        changeState(EnemyVehicleBehaviour.State.Move);
    }
    
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.transform.tag == "Player")
        {
            SoundController.instance.Play(SoundType.SmashSoldier);   
            destroy();
        }
    }
    
    public override void destroySound()
    {
        SoundController.instance.Play(SoundType.SoldierYelling);      
    }
    
     protected override void fire() {
        float angle = VectorUtils.calculateAngle(_player.position,_myTransform.position);
        if (_model.lastFireTime > _model.weapon.reloadTime) {
            // Example: with angle 30, z becomes -60 and reads back as 300, so the bullet angle is
            // 390, which is the same direction as 30.
            rotateVechicleFire(angle);
            initNewBullet(_myTransform.localEulerAngles.z + 90);
            // Reset even when the factory had no bullet, so a shot that does not fire still waits
            // a full reload.
            _model.lastFireTime = 0;
        }
    }
    
    public override void initNewBullet(float angle) {
        string id = System.Guid.NewGuid().ToString();
        // initBullet below takes its bullet from the factory, so no object is passed in.
        initBullet(angle, id, null);
    }   
    
    protected override void initBullet(float angle, string guid, GameObject go) {
        GameObject bullet = BulletFactory.Instance.GetSoldierBullet();
        // Without a pooled bullet nothing is fired.
        if (bullet != null) {
            bullet.transform.position = _view.turretStartPosition;
            BulletController bulletController = bullet.GetComponent<BulletController>();
            bulletController.Reset();
            bulletController.setNormalAngle(angle);
            bulletController.setSettings(_model.weapon.speed, _model.weapon.hitRange, _model.weapon.damage);
            bulletController.setBulletId(guid);
            bullet.layer = 13;
            bulletController.setType(_model.weaponType);
            bulletController.playSound(_model.weaponType);
            // Activated last, after position, angle, settings, id, layer and type are set.
            bullet.SetActive(true);
        }
    }
    
    public override void destroy()
    {
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.Soldiers, 1);
        base.destroy();
    }

    /// <summary>
    /// Empty, so the checkBox call in Move does nothing for soldiers.
    /// </summary>
    protected override void checkBox()
    {
    }
    
    /// <summary>
    /// Slope angle in degrees, from -90 to 90, of the line through both points. The order of the
    /// points does not matter: (2,2) and (0,0) give 45 either way. Equal x values make the slope
    /// infinite, which gives ±90.
    /// </summary>
    public float getAngel(Vector3 first , Vector3 second)
    {
        float k = (first.y - second.y) / (first.x - second.x);
        float kDegree = (180f*Mathf.Atan(k))/ Mathf.PI;
        
        return kDegree;
    }
}
