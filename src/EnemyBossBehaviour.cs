using UnityEngine;

/// <summary>
/// The boss's tank: seeing the player starts the boss fight with its intro screen; its destruction
/// shows the boss-lose screen.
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
        base.destroy();
    }
}
