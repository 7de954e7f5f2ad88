using UnityEngine;
using com.torvazo.game.units.tanks;

/// <summary>
/// The fire patch a plane drops: it hurts the tank that drives into it and burns out after its
/// time.
/// </summary>
public class BulletNapalm : MonoBehaviour
{
    private float _damage;

    public void init(float damage, float seconds, float size)
    {
        _damage = damage;
        transform.localScale = new Vector3(size, size, 1);
        Destroy(gameObject, seconds);
    }

    void OnTriggerEnter(Collider other)
    {
        TankController tank = other.GetComponent<TankController>();
        if (tank != null)
        {
            tank.hit(GetInstanceID().ToString(), _damage);
        }
    }
}
