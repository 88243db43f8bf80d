/*
 * Drives stage and wave progression. It spawns one mob at a time from the Mob, Boss and Rare
 * prefab folders and feeds taps into it through Attack. On each death it advances Wave or Stage,
 * saves both to PlayerPrefs and spawns again. Wave counts normal kills from 1 up to MobNumFinal.
 * Wave is set to 0 when that count is exceeded or the Fight button is pressed, and to -1 after
 * leaving a boss, where waves stop advancing. m_IsReady gates Attack so no damage lands while a
 * mob is spawning or dying.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class StageManager : MonoBehaviour, IListener
{
    public Transform posMob;
    public MyButtonEvent BtFight;
    public MyButtonEvent BtLeave;
    public HpGauge m_HpGauge;
    public UnityEngine.UI.Text lbWave;
    public UnityEngine.UI.Text lbStage;
    int Stage = 1;
    int Wave = 1;
    private int MobNumBase = 10;
    /// <summary>
    /// Number of normal kills per stage, saved under NumMob and recomputed after each boss clear
    /// and on reset.
    /// </summary>
    int MobNumFinal = 0;

    Mob m_MobCurrent;
    bool m_IsReady = false;
    string KeyStage = "stage";
    string KeyWave = "Wave";
    string KeyNumMob = "NumMob";
    MobData m_MobData;

    public bool IsCanTap
    {
        get
        {
            return m_IsReady;

        }
    }

    public int m_Stage
    {
        get
        {
            return Stage;

        }
    }

    public double GetMobHpNormal
    {
        get
        {
            return m_MobData.MobNormalHp(Stage);

        }
    }
    public double GetMobGoldNormal
    {
        get
        {
            return m_MobData.MobNormalGold(Stage);

        }
    }

    #region Singleton

    public static StageManager Instance;
    #endregion


    Mob[] Mobs;
    Mob[] Boss;
    Mob[] Rares;

    Word WordWave;
    Word WordBoss;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
        LoadData();
        m_MobData = new MobData();
        // The coroutine runs only up to its first yield here, so the prefab arrays loaded below
        // are filled before it picks a prefab.
        StartCoroutine(InitMob(0));
        Mobs = Resources.LoadAll<Mob>("Mob");
        Boss = Resources.LoadAll<Mob>("Boss");
        Rares = Resources.LoadAll<Mob>("Rare");
        WordWave = WordManager.GetWordById(1001);
        WordBoss = WordManager.GetWordById(1002);

        StartCoroutine(LoadTest());
    }


    /// <summary>
    /// Instantiates every mob, boss and rare prefab once, 20 units to the right of this object and
    /// one per frame, then destroys them all and starts the loading-screen fade-out.
    /// </summary>
    IEnumerator LoadTest()
    {
        List<Mob> lst = new List<Mob>();
        for (int i = 0; i < Mobs.Length; i++)
        {
            Mob m = Instantiate(Mobs[i], transform.position + new Vector3(20, 0, 0), Quaternion.identity);
            lst.Add(m);
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < Boss.Length; i++)
        {
            Mob m = Instantiate(Boss[i], transform.position + new Vector3(20, 0, 0), Quaternion.identity);
            lst.Add(m);
            yield return new WaitForEndOfFrame();
        }

        for (int i = 0; i < Rares.Length; i++)
        {
            Mob m = Instantiate(Rares[i], transform.position + new Vector3(20, 0, 0), Quaternion.identity);
            lst.Add(m);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        for (int a = 0; a < lst.Count; a++)
        {
            Destroy(lst[a].gameObject);
        }
        yield return new WaitForEndOfFrame();
        LoadSceneObj.Instance.StartFadeOut();
    }

    void LoadData()
    {
        Stage = PlayerPrefs.HasKey(KeyStage) ? PlayerPrefs.GetInt(KeyStage) : 1;

        Wave = PlayerPrefs.HasKey(KeyWave) ? PlayerPrefs.GetInt(KeyWave) : 1;
        // A wave of 0 saved before quitting loads as -1, so the stage resumes in the Fight-button
        // state instead of the wave counter.
        if (Wave == 0)
        {
            Wave = -1;
        }

        if (PlayerPrefs.HasKey(KeyNumMob))
        {
            MobNumFinal = PlayerPrefs.GetInt(KeyNumMob);
        }
        else
        {
            CalMobNum();
        }


    }


    void CalMobNum()
    {
        // Example: with effect 101 at 2.5 the cast truncates to 2, giving 8 kills per stage.
        MobNumFinal = MobNumBase - (int)EffectManager.Instance.GetEffectData(101, 0).EffectValue;
        PlayerPrefs.SetInt(KeyNumMob, MobNumFinal);
    }

    // Use this for initialization
    void Start()
    {
        BtLeave.gameObject.SetActive(false);
        BtFight.gameObject.SetActive(false);
        BtLeave.OnClick += BtLeave_OnClick;
        BtFight.OnClick += BtFight_OnClick;
        EventManager.Instance.AddListener(EVENT_TYPE.UPDATE_RESET_UI, this);
        BackgroundScripts.Instance.SetNextBg(Stage);
    }

    IEnumerator InitMob(float timeWait)
    {
        m_IsReady = false;
        yield return new WaitForSeconds(timeWait);
        m_MobData.CalData(Stage, Wave);
        if (m_MobData.IsBoss)
        {
            // The boss prefab is picked by the stage's last digit. 1 or 6 gives index 0, 2 or 7
            // gives 1, 3 or 8 gives 2, 4 or 9 gives 3, and 0 or 5 gives 4. So stage 15 spawns
            // Boss[4], and Boss needs at least five entries.
            int remain = Stage % 10;
            int index = 0;
            switch (remain)
            {
                case 1:
                case 6:
                    index = 0;
                    break;
                case 2:
                case 7:
                    index = 1;
                    break;
                case 3:
                case 8:
                    index = 2;
                    break;
                case 4:
                case 9:
                    index = 3;
                    break;
                default:
                    index = 4;
                    break;
            }

            m_MobCurrent = Instantiate(Boss[index], posMob.position, Quaternion.identity);

        }
        else if (m_MobData.IsRare)
        {

            m_MobCurrent = Instantiate(Rares[UnityEngine.Random.Range(0, Rares.Length)], posMob.position, Quaternion.identity);
        }
        else
        {
            m_MobCurrent = Instantiate(Mobs[UnityEngine.Random.Range(0, Mobs.Length)], posMob.position, Quaternion.identity);
        }

        m_MobCurrent.InitMob(m_MobData, m_HpGauge);
        UpdateStageUI();
        // Taps stay ignored for 0.3 seconds after the new mob appears.
        yield return new WaitForSeconds(.3f);
        m_IsReady = true;
    }

    void BtFight_OnClick()
    {
        if (m_MobCurrent != null)
        {
            Destroy(m_MobCurrent.gameObject);
        }

        // Wave 0 is the same value InitNew sets after the last normal kill; it is not saved here.
        Wave = 0;
        StartCoroutine(InitMob(0));

    }

    void BtLeave_OnClick()
    {
        LeaveBossBattle();
    }

    public void LeaveBossBattle()
    {
        if (m_MobCurrent != null)
        {
            Destroy(m_MobCurrent.gameObject);
        }

        // Wave -1 is saved right away, so a restart also comes back out of the boss fight.
        Wave = -1;
        PlayerPrefs.SetInt(KeyWave, Wave);
        StartCoroutine(InitMob(0));
    }

    void UpdateStageUI()
    {
        lbStage.text = string.Format("{0}", Stage);

        // Three display states: a boss shows Leave and the boss label, Wave -1 shows Fight with no
        // label, and anything else shows the wave counter, such as 3/8.
        if (m_MobData.IsBoss)
        {
            BtLeave.gameObject.SetActive(true);
            BtFight.gameObject.SetActive(false);
            lbWave.text = WordManager.GetText(WordBoss);
        }
        else if (Wave == -1)
        {
            BtLeave.gameObject.SetActive(false);
            BtFight.gameObject.SetActive(true);
            lbWave.text = string.Empty;
        }
        else
        {
            BtLeave.gameObject.SetActive(false);
            BtFight.gameObject.SetActive(false);
            lbWave.text = string.Format("{0}{1}/{2}", WordManager.GetText(WordWave), Wave, MobNumFinal);
        }
    }
    #region UpdateDmg
    public void Attack(double dmg, bool isHero)
    {

        if (!m_IsReady)
        {
            return;
        }
        // DieMob clears the ready flag, so taps that arrive after the killing blow return above
        // without reaching the dying mob.
        m_MobCurrent.Hit(dmg, isHero);
    }
    #endregion

    public void DieMob()
    {
        m_IsReady = false;
    }

    public void InitNew()
    {
        // Called by the dying mob after it destroys itself. The kill is recorded first, using the
        // data of the mob just killed.
        StatsManager.Instance.KillMob(m_MobData);
        if (m_MobData.IsBoss)
        {
            CalMobNum();
            Stage += 1;
            // Stage 6 is reached only after clearing stage 5, which finishes that tutorial step once.
            if (Stage == 6 && !PlayerPrefs.HasKey(Common.KeyTutorial + (int)TUTORIAL_TYPE.HELPER_UPGRADE_POS))
            {
                PlayerPrefs.SetInt(Common.KeyTutorial + (int)TUTORIAL_TYPE.HELPER_UPGRADE_POS, 1);
                EventManager.Instance.PostNotification(EVENT_TYPE.FINISH_TUTORIAL, this, (int)TUTORIAL_TYPE.HELPER_UPGRADE_POS);
            }
            // Stage 21 shows the rate popup only once, marked by tutorial key 7.
            if (Stage == 21 && !PlayerPrefs.HasKey(Common.KeyTutorial + 7))
            {
                PlayerPrefs.SetInt(Common.KeyTutorial + 7, 1);
                UiManager.Instance.ShowPopupRate();
            }

            // After the increment this matches stages 11, 21, 31 and so on, the same stages where
            // AppearNewEquip grants equipment.
            if ((Stage - 1) % 10 == 0)
            {
                Blackout.SetActive(true);
            }
            BackgroundScripts.Instance.SetNextBg(Stage);
            // Past the cap the stage is held at 5000 with Wave -1, the same state as after leaving
            // a boss.
            if (Stage > 5000)
            {
                Stage = 5000;
                Wave = -1;
            }
            else
            {
                Wave = 1;
            }
            AppearNewEquip();
            StatsManager.Instance.UpStage(Stage);
            ArenaManager.Instance.OnUpdateStage(Stage);
            AdmobManager.Instance.CheckAds();
        }
        else
        {
            if (Wave != -1)
            {
                Wave += 1;
                // Example with MobNumFinal 8: killing the mob of wave 8 makes Wave 9, which
                // exceeds 8 and becomes 0.
                if (Wave > MobNumFinal)
                {
                    Wave = 0;
                }
            }
        }

        SaveStage();
        StartCoroutine(InitMob(0));
    }

    void OnNewReset()
    {
        // Full reset triggered by the UPDATE_RESET_UI event: back to stage 1 wave 1, with the kill
        // count recomputed and saved before respawning.
        Destroy(m_MobCurrent.gameObject);
        Stage = 1;
        Wave = 1;
        CalMobNum();
        SaveStage();
        StartCoroutine(InitMob(0));
        BackgroundScripts.Instance.SetNextBg(Stage);
    }

    void AppearNewEquip()
    {
        if ((Stage - 1) % 10 == 0)
        {
            EquipHeroManager.Instance.GetNewEquip(Stage);
        }
    }

    void SaveStage()
    {
        PlayerPrefs.SetInt(KeyStage, Stage);
        PlayerPrefs.SetInt(KeyWave, Wave);
    }
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender,object param = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.UPDATE_RESET_UI:
                OnNewReset();
                break;
        }
    }

    public Transform GetMobAtkPoin(int type)
    {
        if (m_MobCurrent == null)
        {
            return null;
        }
        // Types 1 and 2 map to their own hit points; every other value falls back to posHit3.
        switch (type)
        {
            case 1:
                return m_MobCurrent.posHit1;
            case 2:
                return m_MobCurrent.posHit2;
            default:
                return m_MobCurrent.posHit3;
        }
    }

    [HideInInspector]
    public bool IsDouble = false;

    public void SetDoubleCoin(bool isDouble)
    {
        IsDouble = isDouble;
        // The flag is stored before the notification, so listeners see the new value.
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_DOUBLE_GOLD, this, null);
    }
    public GameObject Blackout;
    public void Upstage(int _stage)
    {
        // Only sets the field; nothing is saved, respawned or shown until the next save or UI
        // update.
        Stage = _stage;
    }
}
