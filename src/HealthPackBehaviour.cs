/*
 * Heals the tank that touches the pickup and counts the use for the level and for an achievement.
 * It then removes the pickup 1.8 seconds later while its animation plays.
 */
using UnityEngine;
using com.torvazo.game.units.tanks;

public class HealthPackBehaviour : MonoBehaviour
{
    [SerializeField]
    private Animation _anim;
    private bool _alreadyPickUp;

	public HealthPackBehaviour()
	{
	}

    void Awake()
    {
        _alreadyPickUp = false;
    }

    void OnTriggerEnter( Collider other )
    {
        // Blocks repeat pickups during those 1.8 seconds. The touching collider must carry a
        // TankController.
        if (_alreadyPickUp)
        {
            return;
        }
        other.GetComponent<TankController>().ActiveHelathPack();
        _anim.Play();
        GameFacade.instance.model.HealthPackUse++;
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.HealthPack, 1);
        SoundController.instance.Play(SoundType.HealthPickUp);
        _alreadyPickUp = true;
        Destroy( gameObject, 1.8f);
    }
}
