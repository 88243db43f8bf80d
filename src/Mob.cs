/*
 * Runs one spawned enemy. StageManager calls InitMob with the enemy's stats and the shared HP
 * gauge, then routes each hit into Hit, which lowers HP, refreshes the gauge and plays the hurt
 * animation. On death it drops coins, hides itself, spawns a change effect and blocks further
 * attacks through StageManager.DieMob. It then destroys itself 0.7 seconds later and asks
 * StageManager for the next enemy. A boss also runs a countdown in Update that abandons the fight
 * when it reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class Mob : MonoBehaviour
{

    public Transform posHit1;
    public Transform posHit2;
    public Transform posHit3;
    public Transform posHit4;
    public Transform posDmg1;
    public Transform posCoin;
    Vector3 posDmg;
    HpGauge m_HpGauge;
    double currentHp;
    float m_currentTime;
    bool m_IsBoss = false;

    SkeletonAnimation skeletonAni;
    bool isDie = false;

    MobData m_Data;

    Renderer render;
    void Start()
    {
        render = this.gameObject.GetComponent<Renderer>();
        render.sortingOrder = 500;
        posDmg = posDmg1.transform.position;
        skeletonAni = this.gameObject.GetComponent<SkeletonAnimation>();

        // After the appear or hurt clip completes, the handler restarts the idle clip on track 0
        // as a loop; it picks the case by comparing the state's string form with the clip names
        // below.
        skeletonAni.state.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount)
                {
                    if (state.ToString() == AniAppear)
                    {
                        skeletonAni.state.SetAnimation(0, AniIdle, true);
                    }
                    if (state.ToString() == AniDie)
                    {
                    }
                    if (state.ToString() == AniHit)
                    {
                        skeletonAni.state.SetAnimation(0, AniIdle, true);
                    }
                };

    }


    string AniAppear = "5_APPEAR";
    string AniDie = "5_DIE";
    string AniIdle = "5_IDLE";
    string AniHit = "5_HURT";


    /// <summary>
    /// Called right after Instantiate, before Start has run. For a boss it also starts the timer at
    /// the full boss time.
    /// </summary>
    public void InitMob(MobData data, HpGauge hpGauge)
    {
        m_Data = data;
        m_HpGauge = hpGauge;
        currentHp = data.HpFinal;
        m_HpGauge.InitMob(data);
        m_IsBoss = m_Data.IsBoss;
        if (m_Data.IsBoss)
        {
            m_currentTime = m_Data.BossTimeFinal;
            UiManager.Instance.ShowBossEf();


        }



    }

    void UpdateGaugeHp()
    {
        m_HpGauge.SetHp(currentHp, m_Data.HpFinal);
    }

    public void Hit(double dmg,bool ishero)
    {
        currentHp -= dmg;

        if (currentHp <= 0)
        {
            if (m_IsBoss)
            {
                // Clearing the flag stops the boss countdown in Update, so a boss killed in time
                // cannot also trigger LeaveBossBattle.
                m_IsBoss = false;
            }
            currentHp = 0;
            int coin = Common.GetNumCoin(1, m_Data.GoldFinal, true, true, m_Data.IsBoss, m_Data.IsRare);
            PoolCoin.Instance.DropCoin(posCoin.position, 1, m_Data.GoldFinal, coin);

            render.enabled = false;
            Instantiate(Resources.Load("MonsterChange", typeof(GameObject)), this.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
            StageManager.Instance.DieMob();
            StartCoroutine(OnDie());
        
        }
        else if (ishero)
        {
             // The hurt clip plays only for hero hits on a mob that survived; the damage text
             // below still shows for a killing hero hit.
             skeletonAni.state.SetAnimation(0, AniHit, false);
        }




        UpdateGaugeHp();
        if (ishero)
        {
            PoolTextDmg.Instance.ShowTextDmg(Carry.Convert(dmg), posDmg);
         }


    }

    void Update()
    {
        if (m_IsBoss)
        {
            m_currentTime -= Time.deltaTime;
            // The gauge gets the remaining fraction, e.g. 12 of 30 seconds gives 0.4.
            m_HpGauge.SetTimeGauge(m_currentTime / m_Data.BossTimeFinal, Common.ConvetToTime(m_currentTime));
            if (m_currentTime <= 0)
            {
                StageManager.Instance.LeaveBossBattle();
                m_IsBoss = false;
            }
        }




    }
    IEnumerator OnDie()
    {

        yield return new WaitForSeconds(.7f);
        Destroy(this.gameObject);
        StageManager.Instance.InitNew();

    }
}
