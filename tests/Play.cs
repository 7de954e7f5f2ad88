// Plays a level as a player would: a finger on the joystick drives the tank, another touches the
// nearest enemy on the screen to fire at it.
using System.Linq;
using UnityEngine;
using com.torvazo.game.units.enemy;
using com.torvazo.game.units.tanks;

public static class Play
{
    public static TankController Tank { get { return Object.FindObjectOfType(typeof(TankController)) as TankController; } }

    /// <summary>The nearest live enemy (or obstacle) on the screen, if any.</summary>
    public static EnemyController Target(bool obstacles, System.Func<EnemyController, bool> spare = null)
    {
        if (Tank == null) return null;
        Vector3 tank = Tank.transform.position;
        return Engine.SceneObjects().Where(go => go.activeInHierarchy && (go.layer == LayerMask.NameToLayer("Enemy") || (obstacles && go.layer == LayerMask.NameToLayer("Obstacle"))))
            .Select(go => go.GetComponent<EnemyController>()).Where(e => e != null && !(e is LimousineController) && e.health > 0 && e.GetComponentInChildren<Renderer>().isVisible && (spare == null || !spare(e)))
            .OrderBy(e => Vector3.Distance(e.transform.position, tank)).FirstOrDefault();
    }

    static bool Stopped { get { return Tank == null || Time.timeScale == 0 || Session.Active("CompleteFinish"); } }

    /// <summary>
    /// Drives with the stick (screen pixels from where it began) and fires at the nearest target,
    /// stopping while one is near, until the frames run out or the game stops.
    /// </summary>
    public static void Drive(Session game, int frames, float dx = 0, float dy = 100, bool shoot = true, bool obstacles = false, System.Func<EnemyController, bool> spare = null)
    {
        bool stick = false;
        for (int i = 0; i < frames && !Stopped; i++)
        {
            EnemyController target = shoot ? Target(obstacles, spare) : null;
            bool stop = target != null && Vector3.Distance(target.transform.position, Tank.transform.position) < 0.9f;
            if (stop && stick) game.Run("lift 1", "step");
            else if (!stop && !stick) game.Run("touch 1 150 150", "step", string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch 1 {0} {1}", 150 + dx, 150 + dy));
            stick = !stop;
            // One pixel aside, so that a target straight ahead is not aimed at along the axis.
            game.Run(target != null ? "touch 2 " + Session.Screen(target.transform.position + new Vector3(0.01f, 0, 0)) : "lift 2", "step");
        }
        game.Run("lift 1", "lift 2", "step");
    }

    /// <summary>Plays to the end of the level: closes boss screens, taps blueprints; false if it failed.</summary>
    public static bool Through(Session game, bool obstacles = true, System.Func<EnemyController, bool> spare = null, int rounds = 12)
    {
        for (int k = 0; k < rounds && !Session.Active("CompleteFinish") && !Session.Active("FailedScreen"); k++)
        {
            Drive(game, 300, 0, 100, true, obstacles, spare);
            if (Session.Active("bossShowScreen")) game.Run("tap UI BossMotoContinue", "step");
            GameObject blueprint = GameObject.Find("bluePrint(Clone)");
            if (blueprint != null) game.Run("click " + Session.Screen(blueprint.transform.position), "step");
        }
        return Session.Active("CompleteFinish");
    }
}
