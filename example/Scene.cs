// The scene, as Unity would load it: one GameObject per manager with its component, the hero
// tagged Player, the music tagged MusicController, the UI objects GameUIController's fields name
// (dialogs inactive), blank placeholder prefabs, and sound clips named as the code plays them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Build makes the whole scene in order: managers and audio, roads, tutorial, Death, camera, the
/// player and hero prefabs, effects, the start area, and last the UI. BuildUI reads the tables at
/// the top, and FindButton reads Covers.
/// </summary>
public static class Scene
{
    /// <summary>
    /// These 13 names come first in m_SoundArray; the 30 hero clips follow, prefix by prefix, for
    /// 43 clips in all.
    /// </summary>
    static readonly string[] Sounds = {
        "BuyItem", "BuyMoney", "Coins", "Door_Broken", "Highscore", "Hit", "Revive", "RewardCoins",
        "ShowDistanceTip", "Swing1", "Swing2", "Swing3", "UnlockHero" };
    /// <summary>
    /// A hero clip is named prefix plus sound, for example "Dancer_Cheer2".
    /// </summary>
    static readonly string[] HeroSoundPrefix = { "Hero1_", "Hero2_", "Dancer_", "Magician_", "Demon_", "Robot_" };
    static readonly string[] HeroSounds = { "BeAttack", "Cheer1", "Cheer2", "Cheer3", "Death" };
    /// <summary>
    /// Hero(i) adds Trails[i], so ROLE1 gets WeaponTrailControl and ROLE6 gets RobotTrailControl.
    /// </summary>
    static readonly Type[] Trails = {
        typeof(WeaponTrailControl), typeof(GirlWeaponTrailControl), typeof(DancerTrailControl),
        typeof(MagicianTrailControl), typeof(DemonTrailControl), typeof(RobotTrailControl) };
    static readonly string[] Panels = {
        "InitPanel", "MainPanel", "PausePanel", "ShopPanel", "OptionPanel", "RecordPanel", "HelpPanel",
        "CreditPanel", "FinishPanel", "SlotPanel", "IAPPanel" };
    /// <summary>
    /// Every GameObject-typed UI field is given these clips.
    /// </summary>
    static readonly string[] UIClips = { "Show", "BuffStart", "BuffEnd", "ItemAppear", "ItemDisappear" };

    // How many of each array field the UI has.
    static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> {
        { "m_ItemLevel", 5 }, { "m_ItemPrice", 5 }, { "m_ItemLevelMax", 5 }, { "m_ItemEffectNum", 5 },
        { "m_ItemName", 5 }, { "m_RoleLevel", 6 * Common.ROLE_SKILL_POINT }, { "m_RolePrice", 6 * Common.SKILL_MAX },
        { "m_SkillMax", 6 * Common.SKILL_MAX }, { "m_BtnHeroUnlock", 6 }, { "m_BtnHeroUnlockJewel", 6 },
        { "m_BtnHeroActive", 6 }, { "m_BtnHeroEquip", 6 }, { "m_BtnHeroMoney", 6 }, { "m_Bloods", Common.SKILL_MAX },
        { "IAPTips", 7 } };

    // Parts of a dialog sit inside it.
    static readonly Dictionary<string, string> Inside = new Dictionary<string, string> {
        { "ReviveWord", "ResurrectHeroTip" }, { "ReviveRightNow", "ResurrectHeroTip" },
        { "RevivePurchaseTip", "ResurrectHeroTip" }, { "ReviveUseTip", "ResurrectHeroTip" },
        { "ReviveCountTxt", "ResurrectHeroTip" }, { "ReviveTipYesBtn", "ResurrectHeroTip" },
        { "ResurrectCostText", "ResurrectHeroTipWithGold" },
        { "PointOneGift", "IAPTips[5]" }, { "BigGift", "IAPTips[5]" }, { "FreeGift", "IAPTips[5]" },
        { "ItemGift", "IAPTips[5]" }, { "ReviveGift", "IAPTips[5]" }, { "PurchaseGemGold", "IAPTips[5]" },
        { "PurchaseConformBtn", "IAPTips[5]" }, { "PurchaseCancelBtn", "IAPTips[5]" },
        { "MoneyTxt", "PurchaseGemGold" }, { "ItemNumTxt", "PurchaseGemGold" },
        { "CoinIcon", "PurchaseGemGold" }, { "GemIcon", "PurchaseGemGold" },
        { "RedeemSuccessTip", "RedeemTip" }, { "RedeemFailNoNetTip", "RedeemTip" },
        { "RedeemFailUselessTip", "RedeemTip" }, { "CDKey", "RedeemGiftTip" } };

    // The buttons that a cover lies over while it is shown, by name.
    public static Dictionary<string, GameObject> Covers = new Dictionary<string, GameObject>();

    /// <summary>
    /// The parent is set with worldPositionStays false, so later local positions are relative to
    /// it. Components are added in the order given.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// An existing Animation is reused. Each clip is one second long and is stored under its own
    /// name.
    /// </summary>
    public static Animation Clips(GameObject go, params string[] names)
    {
        Animation anim = go.animation ?? go.AddComponent<Animation>();
        foreach (string n in names) anim.AddClip(new AnimationClip(n, 1f), n);
        return anim;
    }

    /// <summary>
    /// What PlayerLoop.Prefab returns is what is handed back.
    /// </summary>
    static GameObject Prefab(string name, params Type[] components)
    {
        return PlayerLoop.Prefab(Make(name, null, components));
    }

    // A dialog: a GameObject field of the controller, not an m_ one, named ...Tip or ...Tips.
    public static bool IsDialog(string field)
    {
        // The name is tested, not the type. Any "m_" field is excluded; the rest match on a "Tip"
        // or "Gift" ending or an "IAPTips" start. The start test lets indexed names such as
        // "IAPTips[5]" match when UIPart checks them.
        return !field.StartsWith("m_") && (field.EndsWith("Tip") || field.StartsWith("IAPTips") || field.EndsWith("Gift"));
    }

    public static void Build()
    {
        // The loop is reset before any object is made.
        PlayerLoop.Reset();

        Add<AudioManager>("AudioManager");
        MusicController music = Add<MusicController>("MusicController");
        music.tag = "MusicController";
        // The controller's own source plays Music1; five child sources, Music1 to Music5, fill
        // m_audioSource.
        music.gameObject.AddComponent<AudioSource>().clip = new AudioClip("Music1", 60f);
        music.m_audioSource = new AudioSource[5];
        for (int i = 0; i < 5; i++)
        {
            music.m_audioSource[i] = Add<AudioSource>("Music" + (i + 1), music.transform);
            music.m_audioSource[i].clip = new AudioClip("Music" + (i + 1), 60f);
        }
        SoundController sound = Add<SoundController>("SoundController");
        // The sound controller gets four bare AudioSources to play on.
        for (int i = 0; i < 4; i++) sound.gameObject.AddComponent<AudioSource>();
        List<AudioClip> clips = new List<AudioClip>();
        foreach (string s in Sounds) clips.Add(new AudioClip(s, 0.5f));
        foreach (string p in HeroSoundPrefix) foreach (string s in HeroSounds) clips.Add(new AudioClip(p + s, 0.5f));
        sound.m_SoundArray = clips.ToArray();

        Add<SMSIAPManager>("SMSIAPManager");
        Add<FlurryManager>("FlurryManager");
        Add<GiftModule>("GiftModule");
        Add<SceneBuilder>("SceneBuilder");
        // The coin prefab sits on COIN_LAYER and is worth 1; SceneManager takes it as its coin
        // prefab.
        GameObject coin = Prefab("Coin", typeof(Coin), typeof(Renderer));
        coin.layer = Common.COIN_LAYER;
        coin.GetComponent<Coin>().m_CoinValue = 1;
        Add<SceneManager>("SceneManager").m_CoinPrefab = coin;
        // Road pieces are registered after SceneBuilder is added and before the monster manager.
        Roads();
        Add<MonsterManager>("MonsterManager");
        Add<SpeedManager>("SpeedManager");
        Add<TouchScreenInput>("TouchScreenInput");
        TutorialManager tutorial = Add<TutorialManager>("TutorialManager");
        // The tips are kept in the order up, left, right; Show maps each index to a tutorial
        // message.
        tutorial.m_TipArray = new GameObject[] { Make("TipUp", tutorial.transform), Make("TipLeft", tutorial.transform), Make("TipRight", tutorial.transform) };
        foreach (GameObject tip in tutorial.m_TipArray) tip.SetActive(false);
        // Death carries both DeathLogic and DeathControl. The "fly" and "die" clips are the ones
        // DeathControl.Reset and DeathLogic.BeAttack play.
        Clips(Make("Death", null, typeof(DeathLogic), typeof(DeathControl)), "fly", "die");
        GameObject camera = Make("Camera", null, typeof(CameraFocus));
        camera.transform.position = new Vector3(0f, 2f, -4f);
        Add<SkyDoom>("SkyDome");
        // Lighting is given the camera made just above.
        Add<LightingBuild>("Lighting").Camera = camera;
        Make("Shadow", null, typeof(Shadow), typeof(Renderer));

        // The player holds RoleControl and RoleLogic, with an empty ModelRoot child as RoleLogic's
        // model root.
        GameObject player = Make("Player", null, typeof(RoleControl), typeof(RoleLogic));
        player.tag = "Player";
        player.GetComponent<RoleLogic>().m_ModelRoot = Make("ModelRoot", player.transform).transform;
        // Index i is registered as "Prefabs/Hero/ROLE" + (i + 1), so ROLE1 to ROLE6.
        for (int i = 0; i < 6; i++) Resources.Register("Prefabs/Hero/ROLE" + (i + 1), Hero(i));

        EffectFactory effects = Add<EffectFactory>("EffectFactory");
        effects.m_EffectArray = new GameObject[] { Prefab("EffectPick"), Prefab("EffectDoorBroken"), Prefab("EffectRevive") };
        PrefabInterface prefabs = Add<PrefabInterface>("PrefabInterface");
        // The monster array is ordered Skeleton, then Bat.
        prefabs.m_MonsterArray = new GameObject[] { Monster("Skeleton", MonsterControl.MonsterType.Skeleton), Monster("Bat", MonsterControl.MonsterType.Bet) };
        prefabs.m_EffectList = new GameObject[] { Prefab("Lightning") };

        SceneStartObj start = Add<SceneStartObj>("SceneStartObj");
        start.m_StartObj = Make("StartObj", start.transform);
        start.m_StartRoad = new GameObject[] { Make("StartRoad1", start.transform), Make("StartRoad2", start.transform) };
        start.m_StartRoadSceneObj = Make("StartRoadSceneObj", start.transform);
        start.m_StartFirstObj = Make("StartFirstObj", start.transform, typeof(Renderer));
        GameObject door = Make("Door", start.transform);
        // The door has a DoorBreak clip and two halves, left then right.
        start.m_DoorAnim = Clips(door, "DoorBreak");
        start.m_DoorArray = new GameObject[] { Make("DoorLeft", door.transform), Make("DoorRight", door.transform) };
        // A box with local centre (0, -0.5, 10) and scale (10, 1, 40) has its top at y = 0 and
        // runs from z = -10 to 30 under the start object.
        GameObject ground = Make("StartGround", start.transform, typeof(Collider));
        ground.transform.localPosition = new Vector3(0, -0.5f, 10f);
        ground.transform.localScale = new Vector3(10f, 1f, 40f);

        // The UI is built last.
        BuildUI();
    }

    // The pieces roads are made of, under the paths SceneBuilder loads them by. A section's ground
    // is a collider box as long as the section.
    static void Roads()
    {
        // SECTION_NONE is skipped, so every other SectionType gets a prefab.
        foreach (SectionType type in Enum.GetValues(typeof(SectionType)))
        {
            if (type == SectionType.SECTION_NONE) continue;
            GameObject section = Make(type.ToString(), null);
            GameObject ground = Make("Ground", section.transform, typeof(Collider), typeof(Renderer));
            float length = SectionFactory.GetSingleton().GetSectionInfo(type).m_length;
            // For a 30-long section the ground is centred at z = 15 and scaled 30 long, so it runs
            // from 0 to 30 with its top at y = 0.
            ground.transform.localPosition = new Vector3(0f, -0.5f, length / 2f);
            ground.transform.localScale = new Vector3(4f, 1f, length);
            // Sections are registered under "Prefabs/Section/" plus the enum name.
            Resources.Register("Prefabs/Section/" + type, PlayerLoop.Prefab(section));
        }
        // Every BlockID, SceneObj_Base_Type, OrnamentID and Item_Type value gets a blank prefab
        // with a Renderer, registered under its folder plus the value's name.
        foreach (BlockID id in Enum.GetValues(typeof(BlockID))) Resources.Register("Prefabs/Block/" + id, Prefab(id.ToString(), typeof(Renderer)));
        foreach (SceneObj_Base_Type t in Enum.GetValues(typeof(SceneObj_Base_Type))) Resources.Register("Prefabs/SceneObj/" + t, Prefab(t.ToString(), typeof(Renderer)));
        foreach (OrnamentID id in Enum.GetValues(typeof(OrnamentID))) Resources.Register("Prefabs/Ornament/" + id, Prefab(id.ToString(), typeof(Renderer)));
        foreach (Item_Type t in Enum.GetValues(typeof(Item_Type))) Resources.Register("Prefabs/Item/" + t, Prefab(t.ToString(), typeof(Renderer)));
        GameObject jewel = Prefab("Jewel", typeof(Jewel), typeof(Renderer));
        jewel.GetComponent<Jewel>().m_JewelValue = 1;
        Resources.Register("Prefabs/Jewel", jewel);
    }

    // A hero: animated, with its renderers, laser, position object and weapon trail.
    static GameObject Hero(int index)
    {
        GameObject hero = Prefab("ROLE" + (index + 1), typeof(RoleAnimEvent), Trails[index]);
        Animation anim = Clips(hero, "run", "hurt", "death");
        // Only trails derived from WaveTrailControl add the wave events.
        bool wave = typeof(WaveTrailControl).IsAssignableFrom(Trails[index]);
        for (int i = 1; i <= 3; i++)
        {
            // There are three attack clips, attack1 to attack3. The kill window runs from 0.1 to
            // 0.9, and any wave window from 0.2 to 0.9.
            AnimationClip attack = new AnimationClip("attack" + i, 1f);
            attack.AddEvent(new AnimationEvent { time = 0.1f, functionName = "_event_KillStart" });
            attack.AddEvent(new AnimationEvent { time = 0.9f, functionName = "_event_KillEnd" });
            if (wave)
            {
                attack.AddEvent(new AnimationEvent { time = 0.2f, functionName = "_event_WaveStart" });
                attack.AddEvent(new AnimationEvent { time = 0.9f, functionName = "_event_WaveEnd" });
            }
            anim.AddClip(attack, attack.name);
        }
        // Only the robot gets a RobotWaveControl child, placed at (0, 1, 4) and rooted at the
        // hero.
        if (Trails[index] == typeof(RobotTrailControl))
        {
            RobotWaveControl waveControl = Add<RobotWaveControl>("Wave", hero.transform);
            waveControl.transform.localPosition = new Vector3(0f, 1f, 4f);
            waveControl.root = hero.transform;
        }
        RoleAnimEvent e = hero.GetComponent<RoleAnimEvent>();
        // The component's field points back at the component itself.
        e.m_RoleAnimEvent = e;
        e.m_HeroRenderers = new Renderer[] { Make("Body", hero.transform, typeof(Renderer)).renderer };
        e.m_LaserEffect = Make("Laser", hero.transform, typeof(Renderer));
        e.m_RolePosObj = Make("Pos", hero.transform).transform;
        PlayerLoop.Prefab(hero);
        return hero;
    }

    // A monster: its root, the ghost coin that flies off when it dies, and the monster itself.
    static GameObject Monster(string name, MonsterControl.MonsterType type)
    {
        // The hierarchy is root, then GhostCoin, then Monster, and the root is the prefab.
        GameObject root = Make(name, null);
        GameObject ghost = Make("GhostCoin", root.transform);
        Clips(ghost, "fly");
        GameObject monster = Make("Monster", ghost.transform, typeof(MonsterControl));
        // The monster is turned half round about y.
        monster.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        monster.GetComponent<MonsterControl>().m_monsterType = type;
        Clips(monster, "idle", "attack", "die");
        // On the one-second attack clip, damage comes at 0.5 and the attack ends at 1.
        monster.animation["attack"].clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "_event_Attack_Damage" });
        monster.animation["attack"].clip.AddEvent(new AnimationEvent { time = 1f, functionName = "_event_AttackEnd" });
        return PlayerLoop.Prefab(root);
    }

    static void BuildUI()
    {
        GameObject uiRoot = Make("UI", null);
        // The UI root is set far off at z = -100000, on layer 5.
        uiRoot.transform.position = new Vector3(0, 0, -100000f);
        uiRoot.layer = 5;
        GameUIController ui = Add<GameUIController>("GameUIController", uiRoot.transform);
        ui.m_ActiveBilling = true;
        ui.m_GameNeedPurchase = true;

        // Every UI part is recorded by name, indexed names included, so the Inside table can
        // reparent them once all exist.
        Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
        foreach (FieldInfo f in typeof(GameUIController).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            Type t = f.FieldType;
            if (t.IsArray)
            {
                // Each array's length comes from ArraySizes, and a field missing from it makes the
                // indexer throw KeyNotFoundException. For example, m_Bloods gets SKILL_MAX = 3
                // parts, named m_Bloods[0] to m_Bloods[2].
                Array array = Array.CreateInstance(t.GetElementType(), ArraySizes[f.Name]);
                for (int i = 0; i < array.Length; i++) array.SetValue(UIPart(f.Name + "[" + i + "]", t.GetElementType(), uiRoot, made), i);
                f.SetValue(ui, array);
            }
            else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                f.SetValue(ui, UIPart(f.Name, t, uiRoot, made));
            }
        }
        // This runs only after every part exists. Nesting follows through, so MoneyTxt goes into
        // PurchaseGemGold, which goes into IAPTips[5]; children of an inactive dialog are inactive
        // in the hierarchy.
        foreach (KeyValuePair<string, string> part in Inside) made[part.Key].transform.SetParent(made[part.Value].transform, false);
        ui.ReviveTipYesBtn.methodToInvoke = "_invoke_Resurrect_Yes";
        ui.m_SensitivityBar.scriptWithMethodToInvoke = ui;
        ui.m_SensitivityBar.methodToInvoke = "_invoke_Sensitivity";
        // Each panel is an empty child of the panel manager.
        foreach (string panel in Panels) Make(panel, ui.m_PanelManager.transform);

        // The hero panel's unlock and active buttons invoke their hero's methods; a button for
        // each other method the menus invoke. The fever bar's cover lies over the invincible one.
        List<string> bound = new List<string>();
        // The methods bound here are recorded, so the loop below does not make a second button for
        // them.
        for (int i = 0; i < 6; i++)
        {
            bound.Add(Bind(ui.m_BtnHeroUnlock[i], ui, "_invoke_role" + (i + 1) + "_unlock"));
            bound.Add(Bind(ui.m_BtnHeroActive[i], ui, "_invoke_role" + (i + 1) + "_active"));
        }
        GameObject buttons = Make("Buttons", uiRoot.transform);
        foreach (MethodInfo m in typeof(GameUIController).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            // Each declared method named "_invoke_..." in any case with no parameters gets its own
            // button named after it, which "tap" can find by that name.
            if (!m.Name.StartsWith("_invoke_", StringComparison.OrdinalIgnoreCase) || m.GetParameters().Length > 0 || bound.Contains(m.Name)) continue;
            Bind(Make(m.Name, buttons.transform), ui, m.Name);
        }
        // Covers is replaced here, keyed by the name of the button made for _invoke_Invincible.
        Covers = new Dictionary<string, GameObject> { { "_invoke_Invincible", ui.m_BtnDisable } };

        Add<UI_SlotMachine>("UI_SlotMachine", uiRoot.transform);
        Clips(Add<UI_RotateGear>("UI_RotateGear", uiRoot.transform).gameObject, "Rotate");
        CoinAnim coinAnim = Add<CoinAnim>("CoinAnim", uiRoot.transform);
        coinAnim.m_CoinAnimArray = new Animation[6];
        // CoinAnim.AddOneCoin(index) plays m_CoinAnimArray[index], so indices 0 to 5 are valid.
        for (int i = 0; i < 6; i++) coinAnim.m_CoinAnimArray[i] = Clips(Make("CoinAnim" + i, coinAnim.transform), "Coin");
    }

    /// <summary>
    /// The method name is returned so the caller can add it to its bound list.
    /// </summary>
    static string Bind(GameObject go, GameUIController ui, string method)
    {
        UIButton b = go.AddComponent<UIButton>();
        b.scriptWithMethodToInvoke = ui;
        b.methodToInvoke = method;
        return method;
    }

    static object UIPart(string name, Type type, GameObject uiRoot, Dictionary<string, GameObject> made)
    {
        // Every part gets a Renderer and a Collider, so FindButton's enabled checks have something
        // to read.
        GameObject go = Make(name, uiRoot.transform, typeof(Renderer), typeof(Collider));
        made[name] = go;
        if (type == typeof(Transform)) return go.transform;
        // A GameObject field gets a SpriteText and the UI clips; dialogs start inactive.
        if (type == typeof(GameObject))
        {
            go.AddComponent<SpriteText>();
            Clips(go, UIClips);
            if (IsDialog(name)) go.SetActive(false);
            return go;
        }
        Component c = go.AddComponent(type);
        // The controller was added before this loop, so this search under uiRoot finds it.
        if (type == typeof(UIButton)) ((UIButton)c).scriptWithMethodToInvoke = uiRoot.GetComponentInChildren(typeof(GameUIController)) as MonoBehaviour;
        return c;
    }
}
