using UnityEngine;

/// <summary>
/// Helicopter: its rotor loop plays once it is awake, and its destruction counts toward the
/// helicopter medal.
/// </summary>
public class EnemyHeliBehaviour : EnemyVehicleBehaviour
{
    protected override void PlayStartSound()
    {
        if (!_model.sleep)
        {
            SoundController.instance.Play(SoundType.Helicopter);
        }
    }

    public override void destroy()
    {
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.Helicopter, 1);
        base.destroy();
    }
}
