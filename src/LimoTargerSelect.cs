/*
 * On Start, points the child EnemyVehicleBehaviour at the object named "limousine(Clone)" and
 * wakes it.
 */
using UnityEngine;

public class LimoTargerSelect : MonoBehaviour {

    public LimoTargerSelect()
    {
    }
    void Start ()
    {
        EnemyVehicleBehaviour behaviour = GetComponentInChildren<EnemyVehicleBehaviour>();
        GameObject target = GameObject.Find("limousine(Clone)");
        behaviour.SetTarget(target);
        behaviour.Model.sleep = false;
    }
}
