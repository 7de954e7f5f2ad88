/*
 * Loads the player's tank prefab from Resources by index; index 3 reads
 * "prefabs/units/tanks/tank3", which GameController then instantiates.
 */
using UnityEngine;

public class GameFactory : BaseBehaviour {
    public GameFactory() {
    }

    public override void Start()
    {
    }

    public GameObject GetPlayerTank(int index)
    {
        return Resources.Load("prefabs/units/tanks/tank" + index) as GameObject;
    }

    public override void dealloc()
    {
        base.dealloc();
    }

    public override void updateBehaviour()
    {
        base.updateBehaviour();

    }
}
