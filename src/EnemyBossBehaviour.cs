using UnityEngine;

/// <summary>
/// The boss's tank: seeing the player starts the boss fight with its intro screen; its destruction
/// shows the boss-lose screen and counts toward the boss medals.
/// </summary>
public class EnemyBossBehaviour : EnemyTankBehaviour
{
    protected override void PlayStartSound()
    {
        if (!_model.sleep)
        {
            GameFacade.instance.gameController.ShowMotoBoss();
        }
    }

    public override void destroy()
    {
        GameFacade.instance.gameController.ShowMotoBossLose();
        AchievmentController.instance.AddAchievmentProgress(AchievmentType.Boss, 1);
        base.destroy();
    }
}
