/*
 * Builds the whole game scene in code and lets a command-driven caller press its buttons by name.
 * Load registers the prefab builders, hands Build to Host.LoadScene and runs one frame. Only then
 * does it fill the helper rows and skill data, since those read data the managers must already
 * hold. Build creates the managers before the canvas screens that use them, and the Build* helpers
 * wire each component's fields and record named handlers in Buttons. Press looks a name up in
 * Buttons, checking the object stored in targets is active, and otherwise searches the open
 * popups, detail panel, quest list and equipment rows.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene and prefabs as the Unity editor would hold them, built in code: every manager
/// and screen object with its fields wired, created in an order that lets each Awake find what it
/// reads. Buttons maps a button's name to the handler the scene wires to it.
/// </summary>
public class GameScene
{
    /// <summary>
    /// StageManager.posMob is set to this point, and Program's tap command touches the same
    /// coordinates, so a tap lands where the mob stands.
    /// </summary>
    public static readonly Vector2 MobPosition = new Vector2(1.5f, 0f);

    /// <summary>
    /// Filled by the Build* helpers, then by FillLists for the helper rows; assigning an existing
    /// key replaces its handler, so names must stay distinct across panels.
    /// </summary>
    public Dictionary<string, Action> Buttons = new Dictionary<string, Action>();
    // The object of each button pressed through it: a click reaches it only while it is shown.
    Dictionary<string, GameObject> targets = new Dictionary<string, GameObject>();
    /// <summary>
    /// Handles on built objects for callers after Load returns; Helpers stays empty, and the skill
    /// rows hold no data, until FillLists has run.
    /// </summary>
    public StageManager Stage;
    public ItemHero HeroItem;
    public List<ItemCharacter> Helpers = new List<ItemCharacter>();
    public List<SkillItem> Skills = new List<SkillItem>();
    public QuestButton QuestButton;
    public EquipHeroUI EquipUI;
    public RecoveryMana Mana;
    public DebugScripts Debugs;
    /// <summary>
    /// Kept by Build so that FillLists, which runs a frame later, can parent the helper rows under
    /// the same canvas.
    /// </summary>
    Transform canvas;

    /// <summary>
    /// Prefabs are registered first because Build fetches Coin, CoinFly, TextDmg, TextGold and
    /// TapEffect through Resources.Load. One frame runs before FillLists so that the data it reads
    /// through GetAllCharacterData and GetSkillData is loaded by then.
    /// </summary>
    public static GameScene Load()
    {
        RegisterPrefabs();
        GameScene scene = new GameScene();
        Host.LoadScene(scene.Build);
        Host.Frame();
        scene.FillLists();
        return scene;
    }

    /// <summary>
    /// Managers are created first and in this order, then the hero, the canvas screens, the pools
    /// and the panels; a component added too early would start before an instance or field it reads
    /// exists. Build only wires objects and reads no manager data, which is left to FillLists.
    /// </summary>
    void Build()
    {
        Add<Carry>("Carry");
        Add<WordManager>("WordManager");
        Add<EventManager>("EventManager");
        Add<EffectManager>("EffectManager");
        Add<ResourceManager>("ResourceManager");
        Add<StatsManager>("StatsManager");
        Add<AchivementManager>("AchivementManager");
        Add<SkillManager>("SkillManager");
        Add<BuffManager>("BuffManager");
        Add<EquipOptionManager>("EquipOptionManager");
        Add<EquipHeroManager>("EquipHeroManager");
        Add<EquipCharManager>("EquipCharManager");
        Add<EquipImageManager>("EquipImageManager");
        Add<CharacterManager>("CharacterManager");
        Add<PosManager>("PosManager");
        Add<TimeManager>("TimeManager");
        SoundScripts sound = Add<SoundScripts>("SoundScripts");
        sound.m_Source = sound.gameObject.AddComponent<AudioSource>();
        Add<AdmobManager>("AdmobManager");
        Add<GoogleMobileAdsDemoScript>("GoogleMobileAdsDemoScript");
        Add<PlayFabAuthManager>("PlayFabAuthManager");
        Add<ArenaManager>("ArenaManager");
        // The renderer lives on its own root object, BackgroundSprite, not under Background; only
        // the field links them.
        Add<BackgroundScripts>("Background").m_Render = Add<SpriteRenderer>("BackgroundSprite");

        Hero hero = Add<Hero>("Hero");
        // The hero's skeleton is a root object rather than a child of Hero, while the aura is a
        // child of the hero and starts inactive.
        hero.m_HeroSpine = BuildHeroSpine();
        hero.m_Aura = Node("Aura", hero.transform);
        hero.m_Aura.SetActive(false);
        Add<ManaManager>("ManaManager");
        Add<Spe1Manager>("Spe1Manager");
        Add<QuestManager>("QuestManager");

        // Canvas has no parent; each screen object below is parented to it with SetParent(parent,
        // false), so its local position is kept as built.
        canvas = Node("Canvas", null).transform;
        TopNotifi notifi = Add<TopNotifi>("TopNotifi", canvas);
        notifi.lbContent = Label("lbNotifi", notifi.transform);
        notifi.lbContent.gameObject.AddComponent<EffectTimeLife>().TimeLife = 2;
        LoadSceneObj loading = Add<LoadSceneObj>("LoadSceneObj", canvas);
        loading.Cover = Node("Cover", loading.transform);
        Label("lbLoading", loading.Cover.transform).text = "Loading";
        AttentionManager attention = Add<AttentionManager>("AttentionManager", canvas);
        attention.AttentionTabEquip = Node("AttentionTabEquip", attention.transform);
        TutorialManager tutorial = Add<TutorialManager>("TutorialManager", canvas);
        tutorial.TutorialObj = Node("Tutorial", tutorial.transform);
        tutorial.lbContent = Label("lbTutorial", tutorial.TutorialObj.transform);
        tutorial.Pointer = Node("Pointer", tutorial.TutorialObj.transform);

        // StageManager itself is a root object, while its buttons, labels and gauge go under the
        // canvas.
        BuildStage(canvas);

        // Each pool keeps one template fetched by Resources.Load with a component type; the as
        // cast yields null unless the registered builder put CoinDrop, CoinFly or Text on the
        // object.
        PoolCoin poolCoin = Add<PoolCoin>("PoolCoin");
        poolCoin.m_Coin = Resources.Load("Coin", typeof(CoinDrop)) as CoinDrop;
        Add<PoolCoinFly>("PoolCoinFly").m_Coin = Resources.Load("CoinFly", typeof(CoinFly)) as CoinFly;
        Add<PoolTextDmg>("PoolTextDmg").m_Text = Resources.Load("TextDmg", typeof(Text)) as Text;
        Add<PoolTextGold>("PoolTextGold").m_Text = Resources.Load("TextGold", typeof(Text)) as Text;

        // TapManager gets the hero directly and the TapEffect template, which RegisterPrefabs
        // builds as a 0.3 second effect.
        TapManager tap = Add<TapManager>("TapManager");
        tap.m_Hero = hero;
        tap.m_TapEffect = Resources.Load("TapEffect") as GameObject;

        BuildResources(canvas);
        BuildHeroPanel(canvas);
        BuildSkillPanel(canvas);
        UiManager ui = Add<UiManager>("UiManager", canvas);
        ui.Canvas = canvas;
        ui.BossEf = Node("BossEf", ui.transform);
        Label("lbBossEf", ui.BossEf.transform).text = "Boss!";
        // BossEf gets a 2 second EffectTimeLife and is then deactivated, so it stays hidden until
        // something sets it active.
        ui.BossEf.AddComponent<EffectTimeLife>().TimeLife = 2;
        ui.BossEf.SetActive(false);
        BuildQuestButton(canvas);
        BuildEquipPanels(canvas);
        BuildMana(canvas);
        BuildDebug(canvas);
    }

    /// <summary>
    /// The helper rows and the skills get their data once the managers have loaded, as the list
    /// views would do when they open.
    /// </summary>
    void FillLists()
    {
        // The helper rows are built here, a frame after Build, because their count comes from
        // CharacterManager's loaded data.
        BuildHelperPanel(canvas);
        for (int i = 0; i < Skills.Count; i++)
        {
            // Rows and ids are offset by one: Skills[0] receives skill 1 and Skills[4] skill 5,
            // matching the ids the cast and stop buttons use.
            Skills[i].UpdateData(SkillManager.Instance.GetSkillData(i + 1));
        }
    }

    HeroSpine BuildHeroSpine()
    {
        GameObject go = Node("HeroSpine", null);
        go.AddComponent<MeshRenderer>();
        SkeletonAnimation skeleton = go.AddComponent<SkeletonAnimation>();
        // The attack and skill animations are declared on the skeleton state before HeroSpine is
        // added; AtkSpine names the two attacks declared here.
        skeleton.state.Declare("Attack1", 0.3f);
        skeleton.state.Declare("Attack2", 0.3f);
        skeleton.state.Declare("Skill_Big_Sword", 1f, "Skill_Big_Sword", 0.5f);
        HeroSpine spine = go.AddComponent<HeroSpine>();
        spine.AtkSpine = new List<string> { "Attack1", "Attack2" };
        spine.Wait = "Wait";
        spine.Idle = "Idle";
        spine.Walk = "Walk";
        return spine;
    }

    void BuildStage(Transform canvas)
    {
        // Stage is stored as soon as it exists; posMob is a root object placed at MobPosition, the
        // point the tap command touches.
        StageManager stage = Add<StageManager>("StageManager");
        Stage = stage;
        stage.posMob = Node("PosMob", null).transform;
        stage.posMob.position = MobPosition;
        // Fight and Leave are plain MyButtonEvent objects; the Press calls at the end register
        // them so a click works only while each is active.
        stage.BtFight = ButtonEvent("BtFight", canvas);
        Label("lbFight", stage.BtFight.transform).text = "Fight";
        stage.BtLeave = ButtonEvent("BtLeave", canvas);
        Label("lbLeave", stage.BtLeave.transform).text = "Leave";
        stage.lbWave = Label("lbWave", canvas);
        stage.lbStage = Label("lbStage", canvas);
        stage.Blackout = Node("Blackout", canvas);
        // The blackout gets a 1 second EffectTimeLife and starts hidden.
        stage.Blackout.AddComponent<EffectTimeLife>().TimeLife = 1f;
        stage.Blackout.SetActive(false);
        // The HP gauge nests its time bar under TimeGauge, so deactivating TimeGauge hides both
        // imgTime and lbTime.
        HpGauge gauge = Add<HpGauge>("HpGauge", canvas);
        gauge.imgHp = Image("imgHp", gauge.transform);
        gauge.lbHp = Label("lbHp", gauge.transform);
        gauge.TimeGauge = Node("TimeGauge", gauge.transform);
        gauge.imgTime = Image("imgTime", gauge.TimeGauge.transform);
        gauge.lbTime = Label("lbTime", gauge.TimeGauge.transform);
        stage.m_HpGauge = gauge;
        Press("fight", stage.BtFight);
        Press("leave", stage.BtLeave);
    }

    void BuildResources(Transform canvas)
    {
        // ids and names pair by index: Gold gets Id 1, Relic 98 and Gem 99, and each label is
        // named lb plus the resource name.
        int[] ids = { 1, 98, 99 };
        string[] names = { "Gold", "Relic", "Gem" };
        for (int i = 0; i < ids.Length; i++)
        {
            ItemResource item = Add<ItemResource>(names[i], canvas);
            item.Id = ids[i];
            item.m_LbValue = Label("lb" + names[i], item.transform);
            // Lays the three out in a row at y 4: i of 0, 1 and 2 gives x of -2, 0 and 2.
            item.transform.position = new Vector3(-2 + 2 * i, 4, 0);
        }
        TapDmgItem tapDmg = Add<TapDmgItem>("TapDmg", canvas);
        tapDmg.lbTapDmg = Label("lbTapDmg", tapDmg.transform);
        CharacterTotalDps dps = Add<CharacterTotalDps>("TotalDps", canvas);
        dps.Dps = Label("lbDps", dps.transform);
    }

    void BuildHeroPanel(Transform canvas)
    {
        ItemHero item = Add<ItemHero>("HeroPanel", canvas);
        // The labels placed under BtLvUp (lbLvUp, lbCost, lbAtkUp) move and hide with the button,
        // the others with the panel.
        item.BtLvUp = Button("BtLvUp", item.transform);
        item.lbLv = Label("lbLv", item.transform);
        item.lbLvUp = Label("lbLvUp", item.BtLvUp.transform);
        item.lbDmg = Label("lbDmg", item.transform);
        item.lbCost = Label("lbCost", item.BtLvUp.transform);
        item.lbAtkUp = Label("lbAtkUp", item.BtLvUp.transform);
        item.gaugeBuffCommon = Image("gaugeBuff", item.transform);
        item.imgFrame = Image("imgFrame", item.transform);
        item.lbName = Label("lbName", item.transform);
        HeroItem = item;
        // lvup and herodetail have no entry in targets, so Press fires them whether or not the
        // panel is shown.
        Buttons["lvup"] = item.OnLvUP;
        Buttons["herodetail"] = item.OnShowDetail;
        // The buy modes map by position onto TYPE_BUY, buy1 to (TYPE_BUY)0 and buymax to
        // (TYPE_BUY)3, so this array must follow the enum's member order.
        string[] modes = { "buy1", "buy10", "buy100", "buymax" };
        for (int i = 0; i < modes.Length; i++)
        {
            // mode is declared inside the loop, so each delegate keeps its own value; capturing i
            // instead would give every button the final value 4.
            TYPE_BUY mode = (TYPE_BUY)i;
            Buttons[modes[i]] = delegate
            {
                // The global buy mode is set before UPDATE_TYPEBUY is posted, so listeners that
                // read Common.m_Buy see the new value.
                Common.m_Buy = mode;
                EventManager.Instance.PostNotification(EVENT_TYPE.UPDATE_TYPEBUY, null);
            };
        }
        Buttons["language"] = delegate
        {
            // Only EN switches to JP; JP or any other language switches to EN.
            WordManager.Instance.ChangeLanguage(WordManager.currentLanguage == LANGUAGE_TYPE.EN ? LANGUAGE_TYPE.JP : LANGUAGE_TYPE.EN);
        };
        Word("lbTitle", 1002, "Boss", item.transform);
    }

    void BuildHelperPanel(Transform canvas)
    {
        // One ItemBuff template is loaded and shared by every helper row; it comes from the
        // ItemBuff builder in RegisterPrefabs.
        ItemBuff buff = Resources.Load("ItemBuff", typeof(ItemBuff)) as ItemBuff;
        CharacterData[] helpers = CharacterManager.Instance.GetAllCharacterData();
        // Rows are numbered from 1: row N is named HelperN, shows helpers[N - 1] and answers to
        // helperN and helperdetailN. An empty data array builds no rows.
        for (int i = 1; i <= helpers.Length; i++)
        {
            ItemCharacter item = Add<ItemCharacter>("Helper" + i, canvas);
            item.imgShadow = Node("imgShadow", item.transform);
            item.imgIcon = Image("imgIcon", item.transform);
            item.imgFrame = Image("imgFrame", item.transform);
            item.BtLvUp = Button("BtLvUp", item.transform);
            item.lbName = Label("lbName", item.transform);
            item.lbLv = Label("lbLv", item.transform);
            item.lbLvUp = Label("lbLvUp", item.BtLvUp.transform);
            item.lbDmg = Label("lbDmg", item.transform);
            item.lbCost = Label("lbCost", item.BtLvUp.transform);
            item.lbAtkUp = Label("lbAtkUp", item.BtLvUp.transform);
            item.gaugebuff = Image("gaugeBuff", item.transform);
            item.imgType = Image("imgType", item.transform);
            item.spriteType = new Sprite[3];
            item.Buff = buff;
            item.m_ParentBuff = Node("Buffs", item.transform).transform;
            item.imgUp = Node("imgUp", item.BtLvUp.transform);
            item.UnlockBuffNotifi = Add<UnlockBuffAnimation>("UnlockBuff", item.transform);
            item.UnlockBuffNotifi.lbContent = Label("lbUnlockBuff", item.UnlockBuffNotifi.transform);
            item.UnlockBuffNotifi.gameObject.SetActive(false);
            item.lbUnlockSkill = Label("lbUnlockSkill", item.BtLvUp.transform);
            item.lbUnlockSkill.text = "Unlock";
            item.goAttention = Node("Attention", item.transform);
            // SetData is called only after every field of the row is assigned, so anything it
            // touches already exists.
            item.SetData(helpers[i - 1]);
            Helpers.Add(item);
            // The helper handlers are not added to targets, so they fire even if the row is
            // hidden.
            Buttons["helper" + i] = item.OnLvUP;
            Buttons["helperdetail" + i] = item.OnShowDetail;
        }
    }

    void BuildSkillPanel(Transform canvas)
    {
        // Builds five skill rows and five info popups, numbered 1 to 5, all directly under the
        // canvas.
        for (int i = 1; i <= 5; i++)
        {
            SkillItem item = Add<SkillItem>("Skill" + i, canvas);
            item.imgShadow = Node("imgShadow", item.transform);
            item.imgIcon = Image("imgIcon", item.transform);
            item.lbName = Label("lbName", item.transform);
            item.lbLv = Label("lbLv", item.transform);
            item.lbEffect = Label("lbEffect", item.transform);
            item.lbMana = Label("lbMana", item.transform);
            item.BtLvUp = Button("BtLvUp", item.transform);
            item.lbUnlock = Label("lbUnlock", item.BtLvUp.transform);
            item.lbCost = Label("lbCost", item.BtLvUp.transform);
            item.ico_LvUp = Node("icoLvUp", item.BtLvUp.transform);
            item.goAttention = Node("Attention", item.transform);
            Skills.Add(item);
            // id copies i because the for variable is shared by every iteration: after the loop i
            // is 6, so delegates capturing it would ask for skill 6.
            int id = i;
            Buttons["skill" + i] = delegate
            {
                item.UpdateButtonUI();
                item.OnLvUp();
            };
            Buttons["skilldetail" + i] = item.OnShowDetail;
            // cast and stop look the skill data up at press time, so they act on what SkillManager
            // holds then, not what it held when the scene was built.
            Buttons["cast" + i] = delegate { SkillManager.Instance.ActiveSkill(SkillManager.Instance.GetSkillData(id)); };
            Buttons["stop" + i] = delegate { SkillManager.Instance.UnActiveSkill(SkillManager.Instance.GetSkillData(id)); };

            // Each info popup carries the same number in Id as its row.
            SkillItemPopup info = Add<SkillItemPopup>("SkillInfo" + i, canvas);
            info.Id = i;
            info.imgIcon = Image("imgIcon", info.transform);
            info.lbName = Label("lbName", info.transform);
            info.lbLv = Label("lbLv", info.transform);
            info.lbEffect = Label("lbEffect", info.transform);
            info.lbMana = Label("lbMana", info.transform);
            info.UnlockObj = Node("Unlock", info.transform);
            info.lbUnlock = Label("lbUnlock", info.UnlockObj.transform);
        }
    }

    void BuildQuestButton(Transform canvas)
    {
        QuestButton button = Add<QuestButton>("QuestButton", canvas);
        QuestButton = button;
        // The click target is a MyButtonEvent on the quest button's own object, and Press
        // registers it so quest works only while the button is active.
        button.bt = button.gameObject.AddComponent<MyButtonEvent>();
        button.animation = Node("Badge", button.transform);
        Press("quest", button.bt);
    }

    void BuildEquipPanels(Transform canvas)
    {
        ButtonNewEquip newEquip = Add<ButtonNewEquip>("ButtonNewEquip", canvas);
        newEquip.lbNewEquip = Label("lbNewEquip", newEquip.transform);
        // newequip is not gated by targets and fires even when that button is hidden.
        Buttons["newequip"] = newEquip.OnGetNewEquip;

        EquipHeroUI equip = Add<EquipHeroUI>("EquipHero", canvas);
        TabControll tabs = Add<TabControll>("Tabs", equip.transform);
        // Three tabs, each with a TabSelected marker under Tabs; tabN sets Type N and selects
        // index N - 1, so tab1 calls OnSelectTab(0).
        tabs.TabSelected = new GameObject[3];
        EquipHeroUiTab[] tab = new EquipHeroUiTab[3];
        for (int i = 0; i < 3; i++)
        {
            tabs.TabSelected[i] = Node("TabSelected" + (i + 1), tabs.transform);
            tab[i] = Add<EquipHeroUiTab>("Tab" + (i + 1), equip.transform);
            tab[i].Type = i + 1;
            tab[i].Content = tab[i].transform;
            // id copies i for the same reason as in the skill panel; with i itself every tab
            // button would pass 3.
            int id = i;
            Buttons["tab" + (i + 1)] = delegate { equip.OnSelectTab(id); };
        }
        equip.m_TabControll = tabs;
        equip.Tab1 = tab[0];
        equip.Tab2 = tab[1];
        equip.Tab3 = tab[2];
        EquipUI = equip;
        Buttons["equipment"] = equip.OnOpen;

        EquipCharUiManager equipChar = Add<EquipCharUiManager>("EquipChar", canvas);
        // The equipment grid is a Grid child of EquipChar, set as m_Parent, and the detail view
        // sits beside it under EquipChar.
        equipChar.m_Parent = Node("Grid", equipChar.transform).transform;
        EquipCharDetail detail = Add<EquipCharDetail>("EquipCharDetail", equipChar.transform);
        detail.lbLevel = Label("lbLevel", detail.transform);
        detail.lbName = Label("lbName", detail.transform);
        detail.lbEffect = Label("lbEffect", detail.transform);
        detail.IconChar = Node("IconChar", detail.transform);
        detail.imgIconChar = Image("imgIconChar", detail.IconChar.transform);
        detail.imgIcon = Image("imgIcon", detail.transform);
        equipChar.m_Detail = detail;
    }

    void BuildMana(Transform canvas)
    {
        RecoveryMana mana = Add<RecoveryMana>("RecoveryMana", canvas);
        mana.BtWatch = ButtonEvent("BtWatch", mana.transform);
        mana.lbTime = Label("lbTime", mana.BtWatch.transform);
        mana.IdComplete = 1;
        mana.CooldownTime = 300;
        Mana = mana;
        Press("mana", mana.BtWatch);
    }

    void BuildDebug(Transform canvas)
    {
        DebugScripts debug = Add<DebugScripts>("Debug", canvas);
        debug.DebugObj = Node("DebugPanel", debug.transform);
        Label("lbDebug", debug.DebugObj.transform).text = "Debug";
        // The debug panel starts hidden, but the debug shortcuts are not in targets and work while
        // it is.
        debug.DebugObj.SetActive(false);
        Debugs = debug;
        Buttons["debug"] = debug.OnShowDebug;
        // Each shortcut fixes the argument its debug method takes: 0 for the gold, relic and stage
        // calls, 100 for gems.
        Buttons["addgold"] = delegate { debug.OnAddGold(0); };
        Buttons["addgold100"] = delegate { debug.OnAddGold100(0); };
        Buttons["addrelic"] = delegate { debug.OnAddRelix(0); };
        Buttons["addgem"] = delegate { debug.OnAddGem(100); };
        Buttons["getequip"] = debug.GetEquipHero;
        Buttons["allequip"] = debug.OnGetAllEquip;
        Buttons["getequipchar"] = debug.GetEquipChar;
        Buttons["stagejump"] = delegate { debug.UpdateStage(0); };
        Buttons["reset"] = debug.Reset;
    }

    /// <summary>
    /// Prefabs under the Resources paths the scripts load; each call of a builder makes a new copy.
    /// </summary>
    public static void RegisterPrefabs()
    {
        // Keys are paths as Resources.Load is given them, folders included, such as Mob/Mob1 or
        // Popup/Popup.
        Host.RegisterPrefab("Mob/Mob1", () => MobPrefab("Mob1"));
        Host.RegisterPrefab("Mob/Mob2", () => MobPrefab("Mob2"));
        for (int i = 1; i <= 5; i++)
        {
            // name is declared inside the loop so each builder keeps its own, Boss1 to Boss5; the
            // loop variable alone would end at 6.
            string name = "Boss" + i;
            Host.RegisterPrefab("Boss/" + name, () => MobPrefab(name));
        }
        Host.RegisterPrefab("Rare/Rare1", () => MobPrefab("Rare1"));
        Host.RegisterPrefab("Coin", CoinPrefab);
        Host.RegisterPrefab("CoinFly", delegate
        {
            CoinFly coin = Add<CoinFly>("CoinFly");
            coin.render = coin.gameObject.AddComponent<SpriteRenderer>();
            coin.LayerTop = "Top";
            coin.LayerCoin = "Coin";
            return coin.gameObject;
        });
        // Effects differ in lifetime and IsDestroy: TapEffect lasts 0.3 and is kept, MonsterChange
        // 0.7 and Skill1 1, both with IsDestroy set.
        Host.RegisterPrefab("TapEffect", () => Effect("TapEffect", 0.3f, false));
        Host.RegisterPrefab("MonsterChange", () => Effect("MonsterChange", 0.7f, true));
        Host.RegisterPrefab("EF/Skill1", () => Effect("Skill1", 1f, true));
        // Skill2 is only a SkillEffectRateUp with no timer.
        Host.RegisterPrefab("EF/Skill2", () => Add<SkillEffectRateUp>("Skill2").gameObject);
        Host.RegisterPrefab("TextDmg", () => FloatingText("TextDmg"));
        Host.RegisterPrefab("TextGold", () => FloatingText("TextGold"));
        Host.RegisterPrefab("UpBuffCommon", delegate
        {
            UpBuffAnimation up = Add<UpBuffAnimation>("UpBuff");
            up.lbContent = Label("lbUpBuff", up.transform);
            EffectTimeLife life = up.gameObject.AddComponent<EffectTimeLife>();
            life.TimeLife = 1.5f;
            life.IsDestroy = true;
            return up.gameObject;
        });
        Host.RegisterPrefab("ItemBuff", delegate
        {
            ItemBuff buff = Add<ItemBuff>("ItemBuff");
            buff.imgIcon = Image("imgIcon", buff.transform);
            buff.shadowObj = Node("Shadow", buff.transform);
            buff.lbLvUnlock = Label("lbLvUnlock", buff.shadowObj.transform);
            return buff.gameObject;
        });
        Host.RegisterPrefab("ItemEquipChar", delegate
        {
            ItemEquipChar item = Add<ItemEquipChar>("ItemEquipChar");
            item.lbLv = Label("lbLv", item.transform);
            item.imgIcon = Image("imgIcon", item.transform);
            item.imgShadown = Node("Shadow", item.transform);
            item.imgSelect = Image("imgSelect", item.transform);
            return item.gameObject;
        });
        Host.RegisterPrefab("ItemEquipHero", delegate
        {
            ItemEquipHero item = Add<ItemEquipHero>("ItemEquipHero");
            item.imgIcon = Image("imgIcon", item.transform);
            item.imgFrame = Image("imgFrame", item.transform);
            item.lbLv = Label("lbLv", item.transform);
            item.objEquipped = Node("Equipped", item.transform);
            return item.gameObject;
        });
        Host.RegisterPrefab("DetailEquipHero", DetailPrefab);
        Host.RegisterPrefab("Popup/Popup", delegate
        {
            Popup popup = Add<Popup>("Popup");
            popup.lbTitle = Label("lbTitle", popup.transform);
            popup.lbContent = Label("lbContent", popup.transform);
            popup.BtOk = Node("BtOk", popup.transform);
            popup.lbOk = Label("lbOk", popup.BtOk.transform);
            return popup.gameObject;
        });
        Host.RegisterPrefab("Popup/PopupQuest", delegate
        {
            QuestUI popup = Add<QuestUI>("PopupQuest");
            // The quest popup always holds three rows, Quest1 to Quest3, which claim1 to claim3 in
            // Press reach.
            popup.items = new QuestItem[3];
            for (int i = 0; i < popup.items.Length; i++)
            {
                QuestItem item = Add<QuestItem>("Quest" + (i + 1), popup.transform);
                item.lbName = Label("lbName", item.transform);
                item.lbValue = Label("lbValue", item.transform);
                item.BtGet = Button("BtGet", item.transform);
                item.lbValueGet = Label("lbValueGet", item.BtGet.transform);
                popup.items[i] = item;
            }
            return popup.gameObject;
        });
        Host.RegisterPrefab("Popup/PopupGetNewItem", delegate
        {
            PopupGetNewItem popup = Add<PopupGetNewItem>("PopupGetNewItem");
            popup.lbTitle = Label("lbTitle", popup.transform);
            popup.lbName = Label("lbName", popup.transform);
            popup.lbRank = Label("lbRank", popup.transform);
            popup.imgIcon = Image("imgIcon", popup.transform);
            return popup.gameObject;
        });
    }

    static GameObject MobPrefab(string name)
    {
        // Each mob is a new root object named after the last part of its key, with 5_HURT and
        // 5_APPEAR declared on its skeleton.
        Mob mob = Add<Mob>(name);
        mob.gameObject.AddComponent<MeshRenderer>();
        SkeletonAnimation skeleton = mob.gameObject.AddComponent<SkeletonAnimation>();
        skeleton.state.Declare("5_HURT", 0.3f);
        skeleton.state.Declare("5_APPEAR", 0.5f);
        // The four hit points stay at the mob's origin; the damage point sits 1.5 above it and the
        // coin point 0.5 below.
        mob.posHit1 = Node("posHit1", mob.transform).transform;
        mob.posHit2 = Node("posHit2", mob.transform).transform;
        mob.posHit3 = Node("posHit3", mob.transform).transform;
        mob.posHit4 = Node("posHit4", mob.transform).transform;
        mob.posDmg1 = Node("posDmg1", mob.transform).transform;
        mob.posDmg1.localPosition = new Vector3(0, 1.5f, 0);
        mob.posCoin = Node("posCoin", mob.transform).transform;
        mob.posCoin.localPosition = new Vector3(0, -0.5f, 0);
        return mob.gameObject;
    }

    static GameObject CoinPrefab()
    {
        CoinDrop coin = Add<CoinDrop>("Coin");
        coin.tag = "Coin";
        coin.renderer = coin.gameObject.AddComponent<SpriteRenderer>();
        // The coin is a physics object: a 2D body of mass 30 with a 0.6 by 0.6 box collider.
        Rigidbody2D body = coin.gameObject.AddComponent<Rigidbody2D>();
        body.mass = 30;
        coin.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        return coin.gameObject;
    }

    static GameObject Effect(string name, float time, bool destroy)
    {
        // Every effect is a root object with only EffectTimeLife on it; destroy sets IsDestroy.
        EffectTimeLife life = Add<EffectTimeLife>(name);
        life.TimeLife = time;
        life.IsDestroy = destroy;
        return life.gameObject;
    }

    static GameObject FloatingText(string name)
    {
        // Floating texts reuse Effect with a 1 second life and no destroy, then add the Text that
        // PoolTextDmg and PoolTextGold load by type.
        GameObject go = Effect(name, 1f, false);
        go.AddComponent<Text>();
        return go;
    }

    static GameObject DetailPrefab()
    {
        DetailEquipHero d = Add<DetailEquipHero>("DetailEquipHero");
        Transform t = d.transform;
        // Sell and Equip each get a MyButtonEvent on their own object, since Press's wear and sell
        // fetch that component from these buttons.
        d.BtSell = Button("BtSell", t);
        d.BtSell.gameObject.AddComponent<MyButtonEvent>();
        d.BtEquip = Button("BtEquip", t);
        d.BtEquip.gameObject.AddComponent<MyButtonEvent>();
        d.lbEquipped = Node("Equipped", t);
        d.status2 = Node("Compare", t);
        d.goWhenEquiped = Node("WhenEquiped", t);
        d.lbEffect = Label("lbEffect", t);
        d.lbEffectValue = Label("lbEffectValue", t);
        d.lbOption1 = Label("lbOption1", t);
        d.lbOption2 = Label("lbOption2", t);
        d.lbOption1Value = Label("lbOption1Value", t);
        d.lbOption2Value = Label("lbOption2Value", t);
        d.LbLv = Label("lbLv", t);
        d.LbName = Label("lbName", t);
        d.LbGoldGet = Label("lbGoldGet", d.BtSell.transform);
        // The comparison stats sit under Compare, so deactivating status2 hides all five together.
        d.lbTapDmg = Label("lbTapDmg", d.status2.transform);
        d.lbDps = Label("lbDps", d.status2.transform);
        d.lbCriticalChance = Label("lbCriticalChance", d.status2.transform);
        d.lbCriticalDmg = Label("lbCriticalDmg", d.status2.transform);
        d.lbTotalGold = Label("lbTotalGold", d.status2.transform);
        d.lbRank = Label("lbRank", t);
        d.lbTitle = Label("lbTitle", t);
        d.imgFrame = Image("imgFrame", t);
        d.imgIcon = Image("imgIcon", t);
        return d.gameObject;
    }

    /// <summary>
    /// Presses a button of the scene, or of what is open now: the top popup's ok / close, the
    /// equipment detail's wear / sell, the quest popup's claimN / closequest, row N of the equipment
    /// tab shown (itemN), helper piece N (pieceN).
    /// </summary>
    public bool Press(string name)
    {
        Action action;
        GameObject target;
        // A name in Buttons runs only if it has no entry in targets or its target is active in the
        // hierarchy. A registered but hidden button falls through to the search below, which
        // usually finds no match and returns false.
        if (Buttons.TryGetValue(name, out action) && (!targets.TryGetValue(name, out target) || target.activeInHierarchy))
        {
            action();
            return true;
        }
        // The open windows are looked up anew on each press; the last Popup found counts as the
        // top one, and the first of each other kind is used.
        Popup[] popups = UnityEngine.Object.FindObjectsOfType<Popup>();
        PopupGetNewItem[] items = UnityEngine.Object.FindObjectsOfType<PopupGetNewItem>();
        DetailEquipHero[] details = UnityEngine.Object.FindObjectsOfType<DetailEquipHero>();
        QuestUI[] quests = UnityEngine.Object.FindObjectsOfType<QuestUI>();
        // ok needs that popup's BtOk to be active; otherwise ok matches no later branch and
        // returns false.
        if (name == "ok" && popups.Length > 0 && popups[popups.Length - 1].BtOk.activeInHierarchy)
        {
            popups[popups.Length - 1].OnOk();
        }
        else if (name == "close" && items.Length > 0)
        {
            items[0].OnClose();
        }
        else if (name == "close" && popups.Length > 0)
        {
            popups[popups.Length - 1].OnClose();
        }
        else if (name == "close" && details.Length > 0)
        {
            UnityEngine.Object.Destroy(details[0].gameObject);
        }
        else if ((name == "wear" || name == "sell") && details.Length > 0)
        {
            // wear clicks BtEquip and sell BtSell, and either returns false without clicking while
            // its button is hidden.
            MyButton button = name == "wear" ? details[0].BtEquip : details[0].BtSell;
            if (!button.gameObject.activeInHierarchy)
            {
                return false;
            }
            Click(button.GetComponent<MyButtonEvent>());
        }
        else if (name == "closequest" && quests.Length > 0)
        {
            UnityEngine.Object.Destroy(quests[0].gameObject);
        }
        else if (name.StartsWith("claim") && quests.Length > 0)
        {
            // The digits after claim pick the row: claim2 calls GetValue on items[1].
            return ClickRow(quests[0].items, name.Substring(5), item => item.GetValue());
        }
        else if (name.StartsWith("item"))
        {
            // itemN and pieceN click the Nth equipment or piece row found; they are tried whether
            // or not any window is open.
            return ClickRow(UnityEngine.Object.FindObjectsOfType<ItemEquipHero>(), name.Substring(4), Click);
        }
        else if (name.StartsWith("piece"))
        {
            return ClickRow(UnityEngine.Object.FindObjectsOfType<ItemEquipChar>(), name.Substring(5), Click);
        }
        else
        {
            return false;
        }
        // Every handled branch that has not returned earlier reports true.
        return true;
    }

    static bool ClickRow<T>(T[] rows, string number, Action<T> click)
    {
        int n;
        // Rows count from 1: with three rows, 2 clicks rows[1], while 0, 4 or a non-number such as
        // x returns false and clicks nothing.
        if (!int.TryParse(number, out n) || n < 1 || n > rows.Length)
        {
            return false;
        }
        click(rows[n - 1]);
        return true;
    }

    /// <summary>
    /// A click on a screen object, as the event system hands it on.
    /// </summary>
    static void Click(IPointerClickHandler target)
    {
        // Builds a fresh PointerEventData on the current EventSystem and calls the handler
        // directly, so no raycast decides what is hit.
        target.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    void Press(string name, MyButtonEvent button)
    {
        // Stores both the click and the object whose active state gates it in the public Press.
        Buttons[name] = delegate { Click(button); };
        targets[name] = button.gameObject;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        // Each Add creates a new GameObject named name with the component on it.
        return Node(name, parent).AddComponent<T>();
    }

    static GameObject Node(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves a root object; SetParent with worldPositionStays false keeps the
        // new node's local position, rotation and scale.
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static Text Label(string name, Transform parent)
    {
        return Add<Text>(name, parent);
    }

    static Image Image(string name, Transform parent)
    {
        return Add<Image>(name, parent);
    }

    static MyButton Button(string name, Transform parent)
    {
        MyButton button = Add<MyButton>(name, parent);
        button.objDisable = Node("Disable", button.transform);
        button.objHighlight = Node("Highlight", button.transform);
        return button;
    }

    static MyButtonEvent ButtonEvent(string name, Transform parent)
    {
        return Add<MyButtonEvent>(name, parent);
    }

    /// <summary>
    /// A label with the text typed in the editor, which WordItemValue's serialized m_Id turns into
    /// that word in the language chosen.
    /// </summary>
    static void Word(string name, int id, string text, Transform parent)
    {
        Text label = Label(name, parent);
        label.text = text;
        WordItemValue word = label.gameObject.AddComponent<WordItemValue>();
        // m_Id is non-public, so it is set by reflection after the component is added; if the
        // field were renamed, GetField would return null and this call would throw.
        typeof(WordItemValue).GetField("m_Id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(word, id);
    }
}
