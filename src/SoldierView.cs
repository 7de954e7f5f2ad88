/*
 * Destroy effect for soldiers: like EnemyView's, but after detaching the particles their z is set
 * to -0.02, keeping x and y.
 */
using UnityEngine;
using com.torvazo.game.units.enemy;

public class SoldierView : EnemyView {

    public override void destroy()
    {
        destroyParticles.SetActive(true);
        destroyParticles.particleSystem.Play(true);
        destroyParticles.transform.parent = null;
        destroyParticles.transform.position = new Vector3(destroyParticles.transform.position.x, destroyParticles.transform.position.y, -0.02f);
    }
}
