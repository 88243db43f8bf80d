/*
 * Holds per-stage base constants in private fields; the constructor sets nothing further.
 */
using UnityEngine;

public class StageData
{

    private int MobNumBase = 10;
    private float RareProbBase = 0.05f;
    private float BossTimeBase = 30;
    private double HpBase = 10;
    

    public StageData () {


    }

}
