// What Unity's scene files would hold: the objects of each scene with their inspector values, and the
// prefabs they use. A scene's builder runs when the scene loads.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene's builder is registered under the name that scripts pass to SceneManager.LoadScene,
/// and each builder puts its managers first and then its canvas or level objects.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Sizes every per-level table: the XP, Reward and Objective arrays, the level buttons, the
    /// level roots and the spawns. Valid levels are therefore 0 to 19, and MissionManager indexes
    /// its arrays with the level unchecked, so level 20 throws.
    /// </summary>
    const int Levels = 20;
    /// <summary>
    /// One list feeds the mission tables, the mission labels and the in-game mission handles.
    /// MissionManager finds a mission by exact name, so a name differing in one place gives a null
    /// mission there.
    /// </summary>
    static readonly string[] MissionNames = { "Primary Mission", "Survival Mission", "Bonus Mission" };

    /// <summary>
    /// Catalogue order also orders the store's weapon models and the player's models, and
    /// PlayerWeapons shows index firstWeapon (0, the pistol, unless set).
    /// </summary>
    static readonly WeaponsStoreController.Weapons[] Weapons =
    {
        Weapon("Pistol M1911", 500, 20, 60, 1, 30),
        Weapon("Rifle MP5", 1000, 35, 70, 2, 80),
        Weapon("Shotgun SPAS", 1500, 70, 40, 3, 25),
        Weapon("Rifle AK47", 2500, 55, 65, 2, 75),
        Weapon("Sniper M24", 4000, 95, 95, 4, 10),
    };

    /// <summary>
    /// Must run before the first SceneManager.LoadScene; "CCC" is the scene that holds the levels,
    /// the player and the HUD.
    /// </summary>
    public static void Register()
    {
        Add("MainUI", MainUI);
        Add("MissionSelection", MissionSelection);
        Add("LevelSelection", LevelSelection);
        Add("CCC", Ccc);
    }

    /// <summary>
    /// Wraps the builder so each load prints the scene name before building; registering a name
    /// again replaces the earlier builder.
    /// </summary>
    static void Add(string name, Action build) => Engine.Scenes[name] = () =>
    {
        Console.WriteLine("scene: " + name);
        build();
    };

    /// <summary>
    /// Loading MainUI again builds new MissionManager and SoundController objects, but their static
    /// flags keep the first instance, so the new copies destroy themselves.
    /// </summary>
    static void MainUI()
    {
        Put<StoreManager>("StoreManager");
        var store = Put<WeaponsStoreController>("WeaponsStoreController");
        store.AllWeapons = Weapons;
        store.GrenadePrice = 400;
        store.GrenadeCount = 3;
        // Arguments are base XP, base reward, level-0 objective and objective step; Survival at
        // level 3 gives XP 45, reward 135 and an objective of 60 + 3 × 15 = 105 seconds.
        Put<MissionManager>("MissionManager").AllMissions = new[]
        {
            Mission(MissionNames[0], 25, 50, 5, 1),
            Mission(MissionNames[1], 30, 60, 60, 15),
            Mission(MissionNames[2], 20, 40, 10, 0),
        };
        Put<IntegrationManager>("IntegrationManager");
        var sound = Put<SoundController>("SoundController");
        // Separate sources let PlayOneShot effects play without stopping or replacing the music
        // clip.
        sound.MusicSource = sound.gameObject.AddComponent<AudioSource>();
        sound.EffectSource = sound.gameObject.AddComponent<AudioSource>();
        sound.HitSound = new AudioClip { name = "Hit" };
        sound.TypeSound = new AudioClip { name = "Type" };
        sound.ButtonClick = new AudioClip { name = "Click" };
        sound.InGameMusic = new AudioClip { name = "InGameMusic" };

        GameObject canvas = Obj("Canvas");
        var main = canvas.AddComponent<MainUIController>();
        // The same pop-up template is handed to WeaponUIController below, so both controllers open
        // copies of one prefab.
        main.PopUp = PopUpPrefab();
        main.TotalCoinsText = Txt(canvas, "Coins");
        main.RewardPanel = Obj("RewardPanel", canvas, "Panel", false);
        var storeUI = canvas.AddComponent<StoreController>();
        // Store and main menu write the same Coins label, so either update shows the current
        // total.
        storeUI.TotalCoinsText = main.TotalCoinsText;
        storeUI.rewardedVideoPanel = Obj("StoreRewardPanel", canvas, "Panel", false);
        var ui = canvas.AddComponent<WeaponUIController>();
        ui.GenericPopUp = main.PopUp;
        ui.Canvas = canvas;
        ui.ref_MainUIController = main;
        ui.WeaponNameText = Txt(canvas, "Weapon", Weapons[0].WeaponName);
        ui.WeaponPriceText = Txt(canvas, "Price");
        ui.WeaponDamageText = Txt(canvas, "Damage");
        ui.WeaponAccuracyText = Txt(canvas, "Accuracy");
        ui.WeaponReloadText = Txt(canvas, "Reload");
        ui.WeaponFireRateText = Txt(canvas, "FireRate");
        // Both buttons start inactive and stay hidden until a script activates them.
        ui.WeaponPurchaseButton = Button(canvas, "Buy");
        ui.EquipedButton = Button(canvas, "Equip");
        ui.Equiped = Txt(canvas, "Equipped", "EQUIPPED");
        // The label exists from the start but is hidden.
        ui.Equiped.gameObject.SetActive(false);
        ui.GrenadePriceText = Txt(canvas, "GrenadePrice");
        ui.GrenadeCountText = Txt(canvas, "GrenadeQuantity");
        ui.TotalGrenadeText = Txt(canvas, "Grenades");
        ui.GrenadeLock = Obj("GrenadeLock", canvas, "Panel");
        // One model object per weapon, named after it, in catalogue order.
        ui.AlWeapons = Weapons.Select(w => Obj(w.WeaponName, canvas, "Model")).ToArray();
        var tutorial = canvas.AddComponent<MainMenuTutorial>();
        tutorial.TutorialPanel = Obj("TutorialPanel", canvas, "Panel", false);
        // One highlight per button in this order, all inactive under the inactive tutorial panel,
        // so none shows until both it and the panel are activated.
        tutorial.AllButtons = new[] { "Store", "Rifle MP5", "Buy", "Play" }
            .Select(n => Obj("Highlight " + n, tutorial.TutorialPanel, "Highlight", false)).ToArray();
    }

    static void MissionSelection()
    {
        GameObject canvas = Obj("Canvas");
        // The labels only display names; a mission is chosen by calling MissionClicked with its
        // name.
        canvas.AddComponent<MissionSelectionUI>();
        foreach (string mission in MissionNames) Txt(canvas, "Mission", mission);
    }

    static void LevelSelection()
    {
        GameObject canvas = Obj("Canvas");
        var grid = canvas.AddComponent<LevelSelectionUI>();
        // allLevels holds the Lock child of each level button, not the button, so index i is level
        // i's lock, active until a script hides it.
        grid.allLevels = Enumerable.Range(0, Levels).Select(i => Obj("Lock", Put<Button>("Level " + i, canvas).gameObject)).ToArray();
        // The field name is spelled as the field is declared.
        grid.LoadingPanle = Obj("LoadingPanel", canvas, "Panel", false);
        grid.LoadingBar = Put<Slider>("LoadingBar", grid.LoadingPanle);
    }

    static void Ccc()
    {
        // Spawn i sits at x = 10 × i, so spawn 3 is at (30, 0, 5).
        GameObject[] levels = Enumerable.Range(0, Levels).Select(i => Obj("Level " + i, null, "Level")).ToArray();
        Transform[] spawns = Enumerable.Range(0, Levels).Select(i => Obj("Spawn " + i).transform).ToArray();
        for (int i = 0; i < Levels; i++) spawns[i].position = new Vector3(10 * i, 0, 5);
        // Two zombies per level, flattened in level order: level i owns NPCs 2i and 2i+1, and
        // StopNPC deactivates all 40.
        Put<NPCRegistry>("NPCRegistry").NPCs = levels.SelectMany(l => new[] { Obj("Zombie", l, "Zombie"), Obj("Zombie", l, "Zombie") }).ToArray();
        GameObject player = Obj("Player", null, "Player");
        player.AddComponent<PlayerWeapons>().weaponOrder = Weapons.Select(w => Obj(w.WeaponName, player, "Model").transform).ToArray();

        GameObject hud = Obj("HUD");
        var game = Put<InGameController>("InGameController");
        game.ZombieTexture = Enumerable.Range(1, 3).Select(i => new Material { name = "Zombie Skin " + i }).ToArray();
        game.PlayerObject = player;
        // All three missions share the same spawns and level roots; they differ only by their
        // MissionManager values.
        game.AllMissions = MissionNames.Select(n => new InGameController.MissionHandle { MissionName = n, PlayerPos = spawns, Missions = levels }).ToArray();
        game.TotalSurvivalTime = Txt(hud, "SurvivalTime");
        game.TotalEnemiesKilledText = Txt(hud, "Kills");
        // Index 0 is the joystick base and index 1 its knob.
        game.joystick = new[] { Put<Image>("Joystick", hud), Put<Image>("JoystickKnob", hud) };
        game.RunButton = Obj("RunButton", hud, "Button");
        var ui = hud.AddComponent<InGameUIController>();
        // The look script sits on a Camera child of the player, and the HUD keeps a reference to
        // it.
        ui.ref_SmoothMouseLook = Put<SmoothMouseLook>("Camera", player);
        ui.Canvas = hud;
        ui.MediKitText = Txt(hud, "MediKits");
        ui.GrenadeText = Txt(hud, "Grenades");
        ui.GrenadeRewardPanel = Obj("GrenadeRewardPanel", hud, "Panel", false);
        // The three screens are built once here as templates; InGameUIController instantiates
        // copies into the HUD canvas.
        ui.PauseMenuPrefab = PauseMenuPrefab();
        ui.MissionCompletePrefab = EndScreenPrefab("MissionComplete", "MISSION COMPLETE");
        ui.MissionFailedPrefab = EndScreenPrefab("MissionFailed", "MISSION FAILED");
        // The HUD's own BaseUI gets only the medikit reward panel.
        hud.AddComponent<BaseUI>().ShowRewardPopUp = Obj("MediKitRewardPanel", hud, "Panel", false);
    }

    static GameObject PopUpPrefab()
    {
        GameObject root = Obj("GenericPopUp", null, "PopUp");
        var popUp = root.AddComponent<GenericPopUp>();
        popUp.popUpTitleText = Txt(root, "Title");
        popUp.MsgText = Txt(root, "Message");
        popUp.ButtonText = Txt(root, "Action");
        popUp.ExitButton = Obj("Exit", root);
        popUp.ExitButtonText = Txt(popUp.ExitButton, "ExitLabel");
        // Marked as a prefab only after every child is in place.
        Engine.MakePrefab(root);
        return root;
    }

    static GameObject PauseMenuPrefab()
    {
        GameObject root = Obj("PauseMenu", null, "PopUp");
        var menu = root.AddComponent<BaseUI>();
        menu.SensitivityBar = Put<Slider>("Sensitivity", root);
        // The listener is bound by name, so the string must match BaseUI's method exactly or a
        // drag calls nothing useful.
        menu.SensitivityBar.onValueChanged.target = menu;
        menu.SensitivityBar.onValueChanged.method = "CHANGESensitivity";
        LoadingPanel(menu, root);
        Engine.MakePrefab(root);
        return root;
    }

    static GameObject EndScreenPrefab(string name, string title)
    {
        GameObject root = Obj(name, null, "PopUp");
        var screen = root.AddComponent<BaseUI>();
        // Only the board gets a RectTransform, the type LeanTween.move takes, and it starts 800
        // units above the origin.
        GameObject board = new GameObject("Board", typeof(RectTransform));
        board.transform.SetParent(root.transform);
        board.transform.position = new Vector3(0, 800, 0);
        screen.Go_MainPrefab = board;
        screen.GO_Title = Obj("Title", board);
        Txt(screen.GO_Title, "TitleText", title);
        screen.GO_TotalKill = Obj("KillBox", board);
        screen.TotalKillText = Txt(screen.GO_TotalKill, "Kills");
        screen.GO_TotalXP = Obj("XPBox", board);
        screen.TotalXpText = Txt(screen.GO_TotalXP, "XP");
        screen.Go_TotalReward = Obj("CashBox", board);
        screen.TotalRewardText = Txt(screen.Go_TotalReward, "Cash");
        screen.Go_WatchVideo = Obj("WatchVideo", board, "Button");
        screen.Go_LowerButtons = Obj("ReplayAndHome", board, "Button");
        // Both pop-ups hang under the root rather than the board, so they do not move with it.
        screen.ShowRewardPopUp = Obj("GrenadeRewardPopUp", root, "PopUp", false);
        screen.ShowVideoFailedPopUp = Obj("VideoFailedPopUp", root, "PopUp", false);
        LoadingPanel(screen, root);
        Engine.MakePrefab(root);
        return root;
    }

    /// <summary>
    /// Shared by the pause menu and the end screens: an inactive panel holding the loading slider.
    /// </summary>
    static void LoadingPanel(BaseUI screen, GameObject root)
    {
        screen.LoadingPanel = Obj("LoadingPanel", root, "Panel", false);
        screen.LoadingBar = Put<Slider>("LoadingBar", screen.LoadingPanel);
    }

    /// <summary>
    /// Arguments are positional; Sniper M24 gives price 4000, damage 95, accuracy 95, reload 4 and
    /// fire rate 10.
    /// </summary>
    static WeaponsStoreController.Weapons Weapon(string name, int price, int damage, int accuracy, int reload, int fireRate) =>
        new WeaponsStoreController.Weapons { WeaponName = name, Price = price, Damage = damage, Accuracy = accuracy, Reload = reload, FireRate = fireRate };

    /// <summary>One mission's values by level: XP up 5 and reward up 25 a level, the objective up by step.</summary>
    static MissionManager.Mission Mission(string name, int xp, int reward, int objective, int step) => new MissionManager.Mission
    {
        MissionName = name,
        XP = Enumerable.Range(0, Levels).Select(i => xp + 5 * i).ToArray(),
        Reward = Enumerable.Range(0, Levels).Select(i => reward + 25 * i).ToArray(),
        Objective = Enumerable.Range(0, Levels).Select(i => objective + step * i).ToArray(),
    };

    /// <summary>
    /// Parenting happens before SetActive, so a child made active under an inactive parent is still
    /// not active in the hierarchy and is left out of show.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the component, not the object; reach the object through gameObject.
    /// </summary>
    static T Put<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// The text defaults to empty.
    /// </summary>
    static Text Txt(GameObject parent, string name, string text = "")
    {
        Text t = Put<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// The label is the upper-cased name on the same object, and the button starts inactive.
    /// </summary>
    static Button Button(GameObject parent, string label)
    {
        Button button = Put<Button>(label, parent);
        button.gameObject.AddComponent<Text>().text = label.ToUpper();
        button.gameObject.SetActive(false);
        return button;
    }
}
