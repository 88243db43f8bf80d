/*
 * Owns the hero equipment inventory as a persistent singleton. Awake loads the catalog from the
 * mst_EquipHero CSV, the last item id from PlayerPrefs, and the owned and pending lists from
 * binary files under persistentDataPath, then reapplies the effects of worn items. GetNewEquip
 * rolls a drop into the pending list; OnGet moves all pending items into the owned list and shows
 * one popup per item in turn. SetEquip, SellEquip and the temporary equip pair change which items
 * are worn, and EffectManager is kept in step by adding and removing each item's main effect and
 * options.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
public class EquipHeroManager : MonoBehaviour, IListener
{

    static EquipHeroManager instance = null;
    public static EquipHeroManager Instance
    {
        get
        {
            return EquipHeroManager.instance;
        }
        set
        {
            
        }
    }
    private EquipHeroDataCsv[] equipCsvData;
    private List<EquipHeroData> lstEquip = new List<EquipHeroData>();
    /// <summary>
    /// Drops not yet claimed; their count drives the new-equipment button.
    /// </summary>
    private List<EquipHeroData> lstEquipNew = new List<EquipHeroData>();
    /// <summary>
    /// Items claimed by the last OnGet, shown one popup at a time; idShow is the index of the popup
    /// that is open.
    /// </summary>
    private List<EquipHeroData> lstEquipShow = new List<EquipHeroData>();
    private string urlSave;
    private string urlSaveNew;
    private string KeyEquipOption = "/EquipHeroData.gd";
    private string KeyEquipNew = "/EquipHeroDataNew.gd";
    private string KeySaveId = "EquipHeroId";
    /// <summary>
    /// The last id handed out. Ids are raised before use, so with no saved key the first item gets
    /// 100001.
    /// </summary>
    private int EquipId = 0;
    private Sprite[] spriteIcons;
    private Sprite[] Frame;
    private int idShow;
    public int NumNewEquip
    {
        get
        {
            return lstEquipNew.Count;
        }
    }
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadCsv();
            GetEquipId();
            LoadIcon();
            // The save paths are set before LoadEquip and LoadEquipNew, which read them.
            urlSave = Application.persistentDataPath + KeyEquipOption;
            urlSaveNew = Application.persistentDataPath + KeyEquipNew;
            // Loading the owned items applies worn effects, so EquipOptionManager and
            // EffectManager must already exist here.
            LoadEquip();
            LoadEquipNew();
		}
		else
		{
			DestroyImmediate (this.gameObject);
		}

    }
    // Use this for initialization
    void Start()
    {
        EventManager.Instance.AddListener(EVENT_TYPE.RESET_GAME, this);
    }
    #region load
    private void LoadCsv()
    {
        TextAsset buffData = Resources.Load("CSV/mst_EquipHero") as TextAsset;
        string[] data = buffData.text.Split(new char[] { '\n' });
        // Row 0 is the header.
        equipCsvData = new EquipHeroDataCsv[data.Length - 1];
        for (int i = 1; i < data.Length; i++)
        {
            string[] row = data[i].Split(new char[] { ',' });
            equipCsvData[i - 1] = new EquipHeroDataCsv(row);
        }
    }
    private void LoadIcon()
    {
        spriteIcons = Resources.LoadAll<Sprite>("Ico_EquipHero");
        Frame = Resources.LoadAll<Sprite>("Frame/FrameEquipHero");
    }
    public Sprite GetIcon(int id)
    {
        for (int i = 0; i < spriteIcons.Length; i++)
        {
            if (spriteIcons[i].name == string.Format("ico_equiphero_{0}", id))
            {
                return spriteIcons[i];
            }
        }
        // Unlike the character equipment icons, a missing sprite here gives null.
        return null;
    }
    public Sprite GetFrame(int rank)
    {

        // Rank 1 uses the first frame sprite.
        return Frame[rank - 1];
    }

    /// <summary>
    /// Picks a rank with a chance proportional to the summed Probability of its rows, then a row of
    /// that rank. Example: totals of 60, 30 and 10 give a roll from 0 to 99; 0-59 is rank 1, 60-89
    /// is rank 2 and 90-99 is rank 3.
    /// </summary>
    private EquipHeroDataCsv GetRandomEquipCsv()
    {
        int weightRank1 = 0;
        int weightRank2 = 0;
        int weightRank3 = 0;
        for (int i = 0; i < equipCsvData.Length; i++)
        {
            EquipHeroDataCsv equip = equipCsvData[i];
            if (equip.Rank == 1)
            {
                weightRank1 += equip.Probability;
            }
            if (equip.Rank == 2)
            {
                weightRank2 += equip.Probability;
            }
            if (equip.Rank == 3)
            {
                weightRank3 += equip.Probability;
            }
        }
        int rdom = Random.Range(0, weightRank1 + weightRank2 + weightRank3);
        if (rdom < weightRank1)
        {
            return GetRandomEquipCsv(1);
        }
        else if (rdom < weightRank1 + weightRank2)
        {
            return GetRandomEquipCsv(2);
        }
        else
        {
            return GetRandomEquipCsv(3);
        }
    }

    private EquipHeroDataCsv GetRandomEquipCsv(int rank)
    {
        List<int> lstID = new List<int>();
        for (int i = 0; i < equipCsvData.Length; i++)
        {
            EquipHeroDataCsv equip = equipCsvData[i];
            if (equip.Rank == rank)
            {
                lstID.Add(i);
            }
        }
        // Within the chosen rank, every row has the same chance whatever its Probability.
        int rdom = Random.Range(0, lstID.Count);
        int idrand = lstID[rdom];
        return equipCsvData[idrand];
    }
    public List<EquipHeroData> GetEquipByType(int type)
    {
        // A new list is returned, but it holds the owned items themselves.
        List<EquipHeroData> lst = new List<EquipHeroData>();
        for (int i = 0; i < lstEquip.Count; i++)
        {
            if (lstEquip[i].EquipType == type)
            {
                lst.Add(lstEquip[i]);
            }
        }
        return lst;
    }

    /// <summary>
    /// Sums EffectFinal over every owned item of the type, whether it is worn or not.
    /// </summary>
    public float GetEffect(int type)
    {
        float value = 0;
        for (int i = 0; i < lstEquip.Count; i++)
        {
            if (lstEquip[i].EquipType == type)
            {
                value += lstEquip[i].EffectFinal;
            }
        }
        return value;

    }
    private void GetEquipId()
    {
        if (PlayerPrefs.HasKey(KeySaveId))
        {
            EquipId = PlayerPrefs.GetInt(KeySaveId);
        }
        else
        {
            // Starting value when no id has ever been saved.
            EquipId = 100000;
        }
    }
    private void SaveEquipId()
    {
        PlayerPrefs.SetInt(KeySaveId, EquipId);
    }
    #endregion
    #region save_load
    /// <summary>
    /// Resolves each type named in a save file and lets through only List&lt;EquipHeroData&gt; or
    /// types from the assembly that defines EquipHeroData. Any other name throws
    /// SerializationException, which the load methods catch and log.
    /// </summary>
    private sealed class EquipSaveBinder : SerializationBinder
    {
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = System.Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            if (type != null && (type == typeof(List<EquipHeroData>) || type.Assembly == typeof(EquipHeroData).Assembly))
            {
                return type;
            }
            throw new SerializationException(string.Format("Type not allowed in equip save: {0}", typeName));
        }
    }
    public void SaveEquip()
    {
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create replaces any earlier save with the whole owned list.
		FileStream file = File.Create(urlSave);
		bf.Serialize(file, lstEquip);
		file.Close();
    }
    public void LoadEquip()
    {
		if (File.Exists(urlSave))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new EquipSaveBinder();
			FileStream file = File.Open(urlSave, FileMode.Open);
			// After loading, each item's words are rebuilt and the effects of worn items are
			// applied; a save that can't be read is logged and the game starts without it.
			try
			{
				// On failure, lstEquip keeps its previous contents, which is an empty list during
				// Awake.
				lstEquip = (List<EquipHeroData>)bf.Deserialize(file);
			}
			catch (SerializationException e)
			{
				Debug.LogError(e.Message);
			}
			file.Close();
		}
        if (lstEquip.Count > 0)
        {
            for (int i = 0; i < lstEquip.Count; i++)
            {
                EquipHeroData item = lstEquip[i];
                item.GetWord();
                if (item.IsEquip)
                {
                    // Only the effects are applied here; IsEquip comes from the save and nothing
                    // is saved again.
                    Equiped(item);
                }
            }
        }
    }

    /// <summary>
    /// Rewrites the pending file with the current pending list.
    /// </summary>
    private void SaveEquipNew()
    {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(urlSaveNew);
		bf.Serialize(file, lstEquipNew);
		file.Close();
    }
    private void LoadEquipNew()
    {
		if (File.Exists(urlSaveNew))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new EquipSaveBinder();
			FileStream file = File.Open(urlSaveNew, FileMode.Open);
			try
			{
				// As with the owned list, a failed read leaves the pending list as it was.
				lstEquipNew = (List<EquipHeroData>)bf.Deserialize(file);
			}
			catch (SerializationException e)
			{
				Debug.LogError(e.Message);
			}
			file.Close();
		}
        if (lstEquipNew.Count > 0)
        {
            for (int i = 0; i < lstEquipNew.Count; i++)
            {
                EquipHeroData item = lstEquipNew[i];
                item.GetWord();
            }
        }
    }
    #endregion

    #region ActionEquip
    /// <summary>
    /// Every worn item of the same type is unmarked and its effects are removed before the new item
    /// is marked and applied. Equipping an item that is already worn removes and then reapplies its
    /// own effects, so the totals stay the same.
    /// </summary>
    public void SetEquip(EquipHeroData equip)
    {
        for (int i = 0; i < lstEquip.Count; i++)
        {
            EquipHeroData owned = lstEquip[i];
            if (owned.EquipType == equip.EquipType)
            {
                if (owned.IsEquip)
                {
                    owned.IsEquip = false;
                    DeleteEquip(owned);
                }
            }
        }
        equip.IsEquip = true;
        Equiped(equip);
        SaveEquip();
        // Listeners are notified after the save, and Hero.SetEquip then receives the new item.
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EQUIP, this);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, this);
        Hero.Instance.SetEquip(equip);
    }
    /// <summary>
    /// Applies a candidate's effects in place of the first worn item of its type, without changing
    /// IsEquip or saving. CancelEquipTemp with the same item undoes this by removing the
    /// candidate's effects and reapplying the worn item's.
    /// </summary>
    public void SetEquipTemp(EquipHeroData equip)
    {
        for (int i = 0; i < lstEquip.Count; i++)
        {
            EquipHeroData owned = lstEquip[i];
            if (owned.EquipType == equip.EquipType)
            {
                if (owned.IsEquip)
                {

                    DeleteEquip(owned);
                    break;
                }
            }
        }

        Equiped(equip);
    }
    public void CancelEquipTemp(EquipHeroData equip)
    {
        DeleteEquip(equip);
        for (int i = 0; i < lstEquip.Count; i++)
        {
            EquipHeroData owned = lstEquip[i];
            if (owned.EquipType == equip.EquipType)
            {
                if (owned.IsEquip)
                {
                    Equiped(owned);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Adds the item's main effect and each of its options from EquipOptionManager to
    /// EffectManager. DeleteEquip removes the same values, so the two must be called in pairs for
    /// an item.
    /// </summary>
    private void Equiped(EquipHeroData equip)
    {
        List<EquipOption> lstOption = EquipOptionManager.Instance.GetEquip(equip.Id);
        EffectManager.Instance.UpdateEffect(equip.EffectType, 0, equip.EffectFinal);
        for (int i = 0; i < lstOption.Count; i++)
        {
            EffectManager.Instance.UpdateEffect(lstOption[i].EffectType, 0, lstOption[i].EffectFinal);
        }
    }
    private void DeleteEquip(EquipHeroData equip)
    {
        List<EquipOption> lstOption = EquipOptionManager.Instance.GetEquip(equip.Id);
        EffectManager.Instance.RemoveEffect(equip.EffectType, 0, equip.EffectFinal);
        for (int i = 0; i < lstOption.Count; i++)
        {
            EffectManager.Instance.RemoveEffect(lstOption[i].EffectType, 0, lstOption[i].EffectFinal);
        }
    }
    public void OnEvent(EVENT_TYPE Event_Type, Component Sender, object Pram = null)
    {
        switch (Event_Type)
        {
            case EVENT_TYPE.RESET_GAME:

                OnNewReset();

                break;
            default:

                break;
        }
    }
    /// <summary>
    /// Replaces both lists with empty ones and writes both files empty.
    /// </summary>
    public void OnNewReset()
    {
        lstEquip = new List<EquipHeroData>();
        lstEquipNew = new List<EquipHeroData>();
        SaveEquipNew(); 
        SaveEquip();
    }
    #endregion
    /// <summary>
    /// The level is random, up to one per ten stages. Stage 35 rolls Random.Range(1, 4), giving 1
    /// to 3; stage 10 or below always gives 1.
    /// </summary>
    public void GetNewEquip(int stage)
    {
        EquipHeroDataCsv csv = GetRandomEquipCsv();
        if (csv != null)
        {
            int lv = 1;
            if (stage > 10)
            {
                lv = Random.Range(1, stage / 10 + 1);
            }
            // The id is raised and saved together with the pending file, so after a restart
            // numbering continues from the last id.
            EquipId++;
            EquipHeroData item = new EquipHeroData(csv, lv, EquipId);
            lstEquipNew.Add(item);
            SaveEquipId();
            SaveEquipNew();
            // ButtonNewEquip refreshes its count on this event.
            EventManager.Instance.PostNotification(EVENT_TYPE.GET_NEW_EQUIP, this);
        }
        else
        {
            Debug.LogError("Get null Equip Hero");
        }

    }
    public void OnGet()
    {
        // Each claimed item is added to the owned list, registered with EquipOptionManager and
        // counted in the stats, and it flags the equipment tab.
        for (int i = 0; i < lstEquipNew.Count; i++)
        {
            EquipHeroData post = lstEquipNew[i];
            lstEquip.Add(post);
            EquipOptionManager.Instance.AdNewEquip(post);
            StatsManager.Instance.CollectEquipHero(1);
            AttentionManager.Instance.ShowAttentionTabEquip(true);
        }
        SaveEquip();
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_GET_EQUIP, this);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT, this);
        EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_EFFECT_UI, this);
        // The claimed items drive the popups; a drop that comes while they show stays pending.
        lstEquipShow = lstEquipNew;
        lstEquipNew = new List<EquipHeroData>();
        List<EquipHeroData> lst = new List<EquipHeroData>();
        BinaryFormatter bf = new BinaryFormatter();
        // The pending file is written empty here directly, not through SaveEquipNew.
        FileStream file = File.Create(urlSaveNew);
        bf.Serialize(file, lst);
        file.Close();
        // The popups start from the first claimed item; with nothing claimed, OnGetNewEquip ends
        // at once.
        idShow = 0;
        OnGetNewEquip();
    }

    private void OnGetNewEquip()
    {
        // After the last popup the shown list is cleared, what is pending saved and the counter
        // button refreshed.
        if (idShow >= lstEquipShow.Count)
        {
            lstEquipShow.Clear();
            SaveEquipNew();
            EventManager.Instance.PostNotification(EVENT_TYPE.GET_NEW_EQUIP, this);
            return;
        }
        PopupGetNewItem popup = UiManager.Instance.ShowPopupGetEquipHero(lstEquipShow[idShow]);
        // Closing each popup advances to the next item.
        popup.OnCloseClick += Popup_OnCloseClick;
    }
    void Popup_OnCloseClick()
    {
        idShow += 1;
        OnGetNewEquip();
    }

    public void SellEquip(EquipHeroData data)
    {
        // Remove does nothing for an item that is not owned. Effects are not touched here, since
        // the detail panel offers selling only for items that are not worn.
        lstEquip.Remove(data);
        EquipOptionManager.Instance.SellEquip(data);
        // The sold item is passed as the event parameter.
        EventManager.Instance.PostNotification(EVENT_TYPE.SELL_EQUIP, this, data);
        SaveEquip();
        StatsManager.Instance.SellEquipHero();
    }

    /// <summary>
    /// Returns the first worn item of the type, or null when none is worn.
    /// </summary>
    public EquipHeroData GetItemEquipped(int type)
    {
        for (int i = 0; i < lstEquip.Count; i++)
        {
            if (lstEquip[i].EquipType == type && lstEquip[i].IsEquip)
            {
                return lstEquip[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Adds one level-1 pending item for every catalog row, saving and posting GET_NEW_EQUIP after
    /// each one.
    /// </summary>
    public void OnDebug()
    {
        for (int i = 0; i < equipCsvData.Length; i++)
        {
            EquipHeroDataCsv csv = equipCsvData[i];
            if (csv != null)
            {
                Debug.LogError("lksajflkjasklfjasklf");
                int lv = 1;
               
                EquipId++;
                EquipHeroData item = new EquipHeroData(csv, lv, EquipId);
                lstEquipNew.Add(item);
                SaveEquipId();
                SaveEquipNew();
                EventManager.Instance.PostNotification(EVENT_TYPE.GET_NEW_EQUIP, this);
            }
            else
            {
                Debug.LogError("Get null Equip Hero");
            }
        }
    }
}
