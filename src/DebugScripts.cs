/*
 * Debug-panel handlers that call into game singletons: they grant resources through PoolCoinFly,
 * roll hero and character equipment, change the stage, show or hide the panel, and wipe saved
 * progress.
 */
using UnityEngine;

public class DebugScripts : MonoBehaviour
{
    public GameObject DebugObj;

    void Start()
    {

    }

    /// <summary>
    /// Resets both equipment managers before PlayerPrefs.DeleteAll, so nothing they save during the
    /// reset survives, then quits the application.
    /// </summary>
    public void Reset()
    {
        EquipHeroManager.Instance.OnNewReset();
        EquipOptionManager.Instance.OnNewReset();

        PlayerPrefs.DeleteAll();
        Application.Quit();
    }

    public void OnAddGold(float value)
    {
        // Passes 1e300 as the amount for resource 1, the same value ResourceManager uses as its
        // ceiling.
        PoolCoinFly.Instance.MoveDirect(Vector3.zero, 1, 1e300, 10, false);
    }
    
    public void OnAddGold100(float value)
    {
        PoolCoinFly.Instance.MoveDirect(Vector3.zero, 1, 100, 10, false);
    }

    public void OnAddRelix(float value)
    {
        PoolCoinFly.Instance.MoveDirect(Vector3.zero, 98, 1e38, 10, true);
    }

    public void OnAddGem(float value)
    {
        PoolCoinFly.Instance.MoveDirect(Vector3.zero, 99, value, 10, true);
    }

    public static void LogString(string s)
    {
        Debug.Log(s);
    }

    public void GetEquipHero()
    {
        // Draws new hero equipment for the stage StageManager currently holds.
        int stage = StageManager.Instance.m_Stage;
        EquipHeroManager.Instance.GetNewEquip(stage);
    }

    /// <summary>
    /// Flips DebugObj between active and inactive on each call.
    /// </summary>
    public void OnShowDebug()
    {
        if (DebugObj.activeSelf)
        {
            DebugObj.SetActive(false);

        }
        else
        {
            DebugObj.SetActive(true);
        }
    }

    public void OnGetAllEquip()
    {
        EquipHeroManager.Instance.OnDebug();
    }

    /// <summary>
    /// Raises a random character item by one level, recalculates its effect, pushes EffectBase to
    /// EffectManager, saves the level and shows the popup, and only then posts UPDATE_EFFECT so
    /// listeners read the updated values.
    /// </summary>
    public void GetEquipChar()
    {
        EquipCharData data = EquipCharManager.Instance.GetRandom();

        data.Level += 1;

        data.CalEffect();
        EffectManager.Instance.UpdateEffect(data.EffectType, 0, data.EffectBase);

        EquipCharManager.Instance.SaveLevel(data);

        UiManager.Instance.ShowPopupGetNewEquipChar(data);

        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, this, null);
    }

    public void UpdateStage(int stage)
    {
        stage = 4998;
        StageManager.Instance.Upstage(stage);
    }

}
