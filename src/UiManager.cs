using UnityEngine;

/// <summary>
/// Opens the popups and panels of the main screen. Popups are prefabs loaded from Resources and
/// placed under Canvas.
/// </summary>
public class UiManager : MonoBehaviour
{
    public Transform Canvas;
    public GameObject BossEf;

    public static UiManager Instance { get { return instance; } set { } }
    static UiManager instance = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// The boss warning's EffectTimeLife hides it again.
    /// </summary>
    public void ShowBossEf()
    {
        BossEf.SetActive(true);
    }

    public void ShowPopupRate()
    {
        ShowPopup(GetWord(5101), GetWord(5102), delegate
        {
            Application.OpenURL(Common.UrlRateAndroid);
        });
    }

    /// <summary>
    /// A new popup each time, so its rows show the quests as they are now.
    /// </summary>
    public void ShowPopupQuest()
    {
        QuestUI popup = Instantiate(Resources.Load("Popup/PopupQuest", typeof(QuestUI))) as QuestUI;
        popup.transform.SetParent(Canvas, false);
    }

    public void ShowPopupHeroDetail(HeroData data)
    {
        string content = string.Format("{0}: {1}\n{2}: {3}\n{4}: {5}\n{6}: {7}",
            GetWord(5105), data.Lv,
            GetWord(5106), Carry.Convert(data.AtkFinal),
            GetWord(5107), Carry.ConvertToPercent(data.CritRateFinal),
            GetWord(5108), Carry.ConvertToPercent(data.CritEffectFinal));
        ShowPopup(GetWord(5104), content, null);
    }

    public void ShowPopupCharacterDetail(CharacterData data)
    {
        string content = string.Format("{0}: {1}\n{2}: {3}",
            GetWord(5105), data.Lv,
            GetWord(5109), Carry.Convert(data.AtkFinal));
        ShowPopup(WordManager.GetText(data.WordName), content, null);
    }

    /// <summary>
    /// OK plays the rewarded video; the caller has set the reward callback beforehand.
    /// </summary>
    public void ShowPopupVideoAds(string title, string message, int id)
    {
        ShowPopup(title, message, delegate
        {
            GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo();
        });
    }

    public PopupGetNewItem ShowPopupGetEquipHero(EquipHeroData equip)
    {
        PopupGetNewItem popup = NewPopupGetNewItem();
        popup.ShowEquipHero(equip);
        return popup;
    }

    public PopupGetNewItem ShowPopupGetNewEquipChar(EquipCharData data)
    {
        PopupGetNewItem popup = NewPopupGetNewItem();
        popup.ShowEquipChar(data);
        return popup;
    }

    void ShowPopup(string title, string content, System.Action ok)
    {
        Popup popup = Instantiate(Resources.Load("Popup/Popup", typeof(Popup))) as Popup;
        popup.transform.SetParent(Canvas, false);
        popup.Show(title, content, ok);
    }

    PopupGetNewItem NewPopupGetNewItem()
    {
        PopupGetNewItem popup = Instantiate(Resources.Load("Popup/PopupGetNewItem", typeof(PopupGetNewItem))) as PopupGetNewItem;
        popup.transform.SetParent(Canvas, false);
        return popup;
    }

    static string GetWord(int id)
    {
        return WordManager.GetText(WordManager.GetWordById(id));
    }
}
