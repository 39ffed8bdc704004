/*
 * Each test plays a new or reused save through the game process and checks what each show printed,
 * the save file or the raw output. Input lines are show, a wait in seconds, or a Type.Method name
 * with comma-separated arguments. PlayWithNoFill names the ad networks that get no fill, so the ad
 * tests can force each fallback.
 */
using Xunit;

/// <summary>Main menu, weapon store, popups and the ads hub.</summary>
public class MenuTests
{
    /// <summary>Tries to buy the 4000-coin sniper with the starting 1500, which opens the popup.</summary>
    static readonly string[] BuySniper =
    {
        "WeaponUIController.NextWeopon", "WeaponUIController.NextWeopon", "WeaponUIController.NextWeopon",
        "WeaponUIController.NextWeopon", "WeaponUIController.PurchaseWeapon",
    };

    [Fact]
    public void FirstStartSeedsTheSave_AndASecondStartKeepsIt()
    {
        string save = Game.NewSave();
        string first = Game.Play(save, "show");
        Assert.Contains("Coins: 1500", first);
        Assert.Contains("Grenades: TOTAL GRENADE 5", first);
        string saved = File.ReadAllText(save);
        foreach (string entry in new[] { "mediKitPack\t5", "TotalXP\t0", "UnlockedLevel\t0", "_Equiped\tNON" }) Assert.Contains(entry, saved);

        // This second run spends from the save the first run wrote: the tutorial MP5 takes 1000 of
        // the 1500 coins, so the third run must read 500 and show no tutorial panel.
        Game.Play(save, "WeaponUIController.SetWeaponToMP5ForTutorial", "WeaponUIController.PurchaseWeapon");
        string second = Game.Play(save, "show");
        Assert.Contains("Coins: 500", second);
        Assert.DoesNotContain("TutorialPanel", second);
    }

    [Fact]
    public void TutorialHighlightsOneButtonPerStep_AndStaysOnTheLast()
    {
        // One step moves the highlight from the store to the MP5, and five more steps end on the
        // Play highlight.
        string[] steps = Enumerable.Repeat("MainMenuTutorial.ShowNextStep", 5).ToArray();
        string[] screens = Game.Screens(Game.Play(Game.NewSave(),
            new[] { "show", "MainMenuTutorial.ShowNextStep", "wait 0.3", "show" }.Concat(steps).Concat(new[] { "wait 0.3", "show" }).ToArray()));
        Assert.Contains("[Panel] TutorialPanel", screens[0]);
        Assert.Contains("[Highlight] Highlight Store", screens[0]);
        Assert.Contains("[Highlight] Highlight Rifle MP5", screens[1]);
        Assert.Contains("[Highlight] Highlight Play", screens[2]);
        Assert.All(screens, s => Assert.Equal(1, Game.Count(s, "[Highlight]")));
    }

    [Fact]
    public void StoreShowsTheWeaponItsStatsAndModel_ClampedAtBothEnds()
    {
        // PreWeapon on the pistol stays there, and five NextWeopon calls stop on the sniper, which
        // four already reach. The store order is therefore pistol, MP5, SPAS, AK47 and sniper, and
        // one step from the MP5 shows the SPAS.
        string[] screens = Game.Screens(Game.Play(Game.NewSave(),
            "WeaponUIController.WeaponsScreen", "WeaponUIController.PreWeapon", "show",
            "WeaponUIController.NextWeopon", "WeaponUIController.NextWeopon", "WeaponUIController.NextWeopon",
            "WeaponUIController.NextWeopon", "WeaponUIController.NextWeopon", "show",
            "WeaponUIController.SetWeaponToMP5ForTutorial", "WeaponUIController.NextWeopon", "show"));
        foreach (string line in new[] { "Weapon: Pistol M1911", "Price: 500", "Damage: 20%", "Accuracy: 60%", "Reload: 1SEC", "FireRate: 30%", "Buy: BUY", "[Model] Pistol M1911" })
            Assert.Contains(line, screens[0]);
        Assert.Contains("Weapon: Sniper M24", screens[1]);
        Assert.Contains("[Model] Sniper M24", screens[1]);
        Assert.Contains("Weapon: Shotgun SPAS", screens[2]);
        // Exactly one model per screen means that moving through the store must not leave the
        // previous weapon's model behind.
        Assert.All(screens, s => Assert.Equal(1, Game.Count(s, "[Model]")));
    }

    [Fact]
    public void BuyingTakesThePriceAndEquips_TooFewCoinsOpensThePopUp()
    {
        // Two steps reach the SPAS, whose price takes all 1500 coins. One more step reaches the
        // AK47, which 0 coins cannot buy, so the popup opens and nothing is spent.
        string[] screens = Game.Screens(Game.Play(Game.NewSave(),
            "WeaponUIController.NextWeopon", "WeaponUIController.NextWeopon", "WeaponUIController.PurchaseWeapon", "show",
            "WeaponUIController.NextWeopon", "WeaponUIController.PurchaseWeapon", "show"));
        Assert.Contains("Coins: 0", screens[0]);
        Assert.Contains("Equipped: EQUIPPED", screens[0]);
        Assert.DoesNotContain("[PopUp]", screens[0]);
        Assert.Contains("Weapon: Rifle AK47", screens[1]);
        Assert.Contains("Title: NOT ENOUGH COINS", screens[1]);
        Assert.Contains("Coins: 0", screens[1]);
        Assert.Contains("Buy: BUY", screens[1]);
    }

    [Fact]
    public void EquippingAnOwnedWeapon_MakesItThePlayersFirstWeapon()
    {
        // The MP5 and then the pistol are bought, for 1000 and 500 of the 1500 coins. Each
        // purchase equips, so the MP5 screen offers EQUIP until EquipWeapon, and after that the
        // level must show only the MP5.
        string[] screens = Game.Screens(Game.Play(Game.NewSave(), new[]
        {
            "WeaponUIController.NextWeopon", "WeaponUIController.PurchaseWeapon",
            "WeaponUIController.PreWeapon", "WeaponUIController.PurchaseWeapon",
            "WeaponUIController.NextWeopon", "show", "WeaponUIController.EquipWeapon", "show",
        }.Concat(Game.StartLevel("Primary Mission", 0, "show")).ToArray()));
        Assert.Contains("Equip: EQUIP", screens[0]);
        Assert.Contains("Equipped: EQUIPPED", screens[1]);
        Assert.DoesNotContain("Equip: EQUIP", screens[1]);
        Assert.Contains("[Model] Rifle MP5", screens[2]);
        Assert.Equal(1, Game.Count(screens[2], "[Model]"));
    }

    [Fact]
    public void GrenadesAreLockedUntilAFirstLevelIsCleared_AndBuyingAddsTheirCount()
    {
        string save = Game.NewSave();
        // Each grenade buy costs 400 and adds 3 grenades: the first gives 1100 coins and 8
        // grenades, the next two leave 300 coins, and the fourth fails there with the popup.
        string[] screens = Game.Screens(Game.Play(save, "show", "WeaponUIController.PurchaseGrenade", "show",
            "WeaponUIController.PurchaseGrenade", "WeaponUIController.PurchaseGrenade", "WeaponUIController.PurchaseGrenade", "show"));
        Assert.Contains("[Panel] GrenadeLock", screens[0]);
        Assert.Contains("Coins: 1100", screens[1]);
        Assert.Contains("Grenades: TOTAL GRENADE 8", screens[1]);
        Assert.Contains("Title: NOT ENOUGH COINS", screens[2]);
        Assert.Contains("Coins: 300", screens[2]);

        // The second run reuses the save: clearing level 0 with five kills and backing out to the
        // menu must remove the grenade lock.
        string after = Game.Play(save, Game.StartLevel("Primary Mission", 0, Game.Kills(5))
            .Concat(new[] { "BaseUI.Home", "wait 1.5", "MissionSelectionUI.BackClicked", "wait 0.2", "show" }).ToArray());
        Assert.DoesNotContain("GrenadeLock", Game.Screens(after).Last());
    }

    [Fact]
    public void PopUpGivesVideoCash_OrSaysNoVideo_AndClosesOrRates()
    {
        // In the not-enough-coins popup the action plays a rewarded video worth 500 coins, taking
        // 1500 to 2000. A popup set up with the RATEUS action then opens the store page built from
        // the stub's bundle identifier and closes.
        string filled = Game.Play(Game.NewSave(), BuySniper.Concat(new[]
        {
            "GenericPopUp.PopUpAction", "show", "GenericPopUp.SetPopUp RATE US,ENJOYING THE GAME?,RATE,RATEUS", "GenericPopUp.PopUpAction", "show",
        }).ToArray());
        string[] screens = Game.Screens(filled);
        Assert.Contains("Title: REWARDED VIDEO COMPLETE", screens[0]);
        Assert.Contains("Coins: 2000", screens[0]);
        Assert.Contains("open: https://play.google.com/store/apps/details?id=com.studio.zombieshooter", filled);
        Assert.DoesNotContain("[PopUp]", screens[1]);

        // With neither network filling, the same action only changes the message and leaves the
        // coins at 1500; the OK popup's action then closes it.
        screens = Game.Screens(Game.PlayWithNoFill(Game.NewSave(), "unity,admob", BuySniper.Concat(new[]
        {
            "GenericPopUp.PopUpAction", "show", "GenericPopUp.SetPopUp SORRY,,OK,OK", "GenericPopUp.PopUpAction", "show",
        }).ToArray()));
        Assert.Contains("Message: VIDEO IS NOT CURRENTLY AVAILBE TRY LATER", screens[0]);
        Assert.Contains("Coins: 1500", screens[0]);
        Assert.DoesNotContain("[PopUp]", screens[1]);
    }

    [Fact]
    public void RewardedVideosGiveTheirTypesReward_WithItsPanel()
    {
        // Rewards from the starting values: FreeCash adds 200 coins (1500 to 1700) and Shop 100
        // more (1800). Inside a level, the MediKit video adds one kit (5 to 6) and the grenade
        // video adds five grenades (5 to 10), each with its own panel.
        string[] screens = Game.Screens(Game.Play(Game.NewSave(), new[]
        {
            "IntegrationManager.ShowUnityRewardedVideo FreeCash", "show", "IntegrationManager.ShowUnityRewardedVideo Shop", "show",
        }.Concat(Game.StartLevel("Primary Mission", 0,
            "IntegrationManager.ShowUnityRewardedVideo MediKit", "show", "IntegrationManager.ShowAdmobRewardedVideo Grenade", "show")).ToArray()));
        Assert.Contains("Coins: 1700", screens[0]);
        Assert.Contains("[Panel] RewardPanel", screens[0]);
        Assert.Contains("Coins: 1800", screens[1]);
        Assert.Contains("[Panel] StoreRewardPanel", screens[1]);
        Assert.Contains("MediKits: 6", screens[2]);
        Assert.Contains("[Panel] MediKitRewardPanel", screens[2]);
        Assert.Contains("Grenades: 10", screens[3]);
        Assert.Contains("[Panel] GrenadeRewardPanel", screens[3]);
    }

    [Fact]
    public void AdsFallBackFromAdMobToUnityToHouseAds_AndAnalyticsGetsEvents()
    {
        string[] ads = { "IntegrationManager.ShowBanner", "IntegrationManager.HideBanner", "IntegrationManager.ShowAdmob_Unity_RandomCustomAd" };
        string all = Game.Play(Game.NewSave(), ads.Concat(new[] { "IntegrationManager.LogEvent Menu,Tap,Play", "IntegrationManager.LogEventWithValue Menu,Buy,Grenade,400" }).ToArray());
        Assert.Contains("ad: banner shown\nad: banner hidden\nad: AdMob interstitial", all);
        Assert.Contains("analytics: Menu action=Tap, label=Play", all);
        Assert.Contains("analytics: Menu action=Buy, label=Grenade, value=400", all);

        // Without AdMob fill no banner line appears at all and the interstitial falls back to a
        // Unity video; without either network it falls back to a house ad.
        string noAdMob = Game.PlayWithNoFill(Game.NewSave(), "admob", ads);
        Assert.DoesNotContain("banner", noAdMob);
        Assert.Contains("ad: Unity video", noAdMob);
        Assert.Contains("ad: house ad", Game.PlayWithNoFill(Game.NewSave(), "unity,admob", ads));

        // Without Unity fill, the popup's rewarded video comes from AdMob and still pays the 500
        // coins.
        string video = Game.PlayWithNoFill(Game.NewSave(), "unity", BuySniper.Concat(new[] { "GenericPopUp.PopUpAction", "show" }).ToArray());
        Assert.Contains("ad: AdMob rewarded video", video);
        Assert.Contains("Coins: 2000", video);
    }
}
