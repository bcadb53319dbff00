// The scenes, built in code as their scene files would wire them in the editor: objects, fields and
// button clicks. Art and sound are blank placeholders; prefabs sit under an inactive root, so only
// their clones wake.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Menu is added first, then Level1 to Level3, then Shop; each entry is a builder method that
    /// creates that scene's objects.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Menu", Menu);
        for (var id = 1; id <= 3; id++)
        {
            // The copy matters because the for loop's id is one variable shared by every lambda.
            // Without it, each race would be built with level 4, the value id holds after the
            // loop.
            var level = id;
            Engine.AddScene("Level" + level, () => Race(level));
        }
        Engine.AddScene("Shop", Shop);
    }

    /// <summary>
    /// Runs again each time the menu loads. SoundManager and AnalyticManager keep only their first
    /// instance, so the copies made here on a later visit destroy themselves in Awake.
    /// </summary>
    static void Menu()
    {
        // MusicSource is the AudioSource created on the same object by the types passed to Go.
        var sound = Go("SoundManager", null, true, typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        sound.MusicSource = sound.GetComponent<AudioSource>();
        sound.MenuClip = new AudioClip("MenuMusic");
        sound.Gameclip = new AudioClip("RaceMusic");
        Go("AnalyticManager", null, true, typeof(AnalyticManager));
        Set(Go("AdsManager", null, true, typeof(AdsManager)).GetComponent<AdsManager>(),
            "AppKey", "app-key", "InterstitialId", "interstitial-id", "BannerId", "banner-id");

        var achievements = Go("AchievementsManager", null, true, typeof(AchievementsManager));
        // The achievement panel and banner start hidden. The item sits under an inactive Prefabs
        // object, so it serves only as a template and does not wake itself.
        var achievePanel = Panel("AchievePanel", achievements, false);
        Set(achievePanel.AddComponent<AchievePanel>(), "_backButton", Btn("AchieveBack", achievePanel), "_basePanel", Panel("List", achievePanel).transform);
        var banner = Panel("AchieveBanner", achievements, false);
        Set(banner.AddComponent<AchieveBanner>(), "_achievementImage", Img("Icon", banner), "_achievementText", Label("Title", banner));
        var item = Panel("AchieveItem", Go("Prefabs", achievements, false));
        Set(item.AddComponent<AchieveItem>(), "_image", Img("Icon", item), "_text", Label("Title", item));
        // These are five titles, "Achievement 1" to "Achievement 5". Each also names its icon
        // sprite, and the image and text arrays match by index.
        var titles = Enumerable.Range(1, 5).Select(i => "Achievement " + i).ToArray();
        Set(achievements.GetComponent<AchievementsManager>(), "_achievePrefab", item, "_banner", banner.GetComponent<AchieveBanner>(),
            "_achieveImages", titles.Select(Art).ToArray(), "_achieveTexts", titles, "_achievePanel", achievePanel.GetComponent<AchievePanel>());

        // The canvas has no parent. Every menu panel hangs under it, and only MainPanel starts
        // active.
        var canvas = Panel("Canvas", null);
        var menu = canvas.AddComponent<MainMenu>();
        menu.tutorial = true;
        menu.mainPanel = Panel("MainPanel", canvas);
        menu.Logo = Img("Logo", menu.mainPanel);
        menu.RuLogo = Art("RuLogo");
        menu.EnLogo = Art("EnLogo");
        var click = new AudioClip("Click");
        // Actions line up with names by index. "More" gets no listener, because Btn skips a null
        // one, and it receives an OpenURL component instead.
        var actions = new UnityAction[] { menu.PlayButton, menu.ShopButton, menu.SettingsButton, menu.AchievementsButton, menu.OnVkButton, null };
        var names = new[] { "Play", "Shop", "Settings", "Achievements", "Vk", "More" };
        var buttons = names.Select((name, i) => Btn(name, menu.mainPanel, actions[i]).gameObject).ToArray();
        // Each menu button gets its own AudioSource with the shared click clip, a ButtonSound and
        // a child label keyed by the button's name. For example, Play gets PlayLabel with textKey
        // "Play".
        foreach (var button in buttons)
        {
            button.AddComponent<AudioSource>().clip = click;
            button.AddComponent<ButtonSound>();
            Label(button.name + "Label", button).gameObject.AddComponent<LocaLabel>().textKey = button.name;
        }
        // Index 4 is "Vk" in both arrays.
        menu.VkButton = buttons[4];
        buttons[5].AddComponent<OpenURL>();

        menu.settingsPanel = Panel("SettingsPanel", canvas, false);
        var settings = menu.settingsPanel.AddComponent<SettingsPanel>();
        settings.SoundButton = Btn("Sound", menu.settingsPanel);
        settings.MusicButton = Btn("Music", menu.settingsPanel);
        // The sliders are bare Slider objects, so a typed line such as "SoundSlider 0.5" sets them
        // through Host.
        settings.SoundSlider = Go("SoundSlider", menu.settingsPanel, true, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        settings.MusicSlider = Go("MusicSlider", menu.settingsPanel, true, typeof(RectTransform), typeof(Slider)).GetComponent<Slider>();
        settings.SoundButtonSprites = new[] { Art("SoundOn"), Art("SoundOff") };
        settings.MusicButtonSprites = new[] { Art("MusicOn"), Art("MusicOff") };
        Btn("Back", menu.settingsPanel, menu.BackButton);

        menu.levelsPanel = Panel("LevelsPanel", canvas, false);
        var panels = menu.levelsPanel.AddComponent<PanelsManagerScript>();
        // Grid is the container for the level buttons. The controls hint and the VK offer start
        // hidden inside the levels panel.
        panels.LevelsPanel = Panel("Grid", menu.levelsPanel);
        panels.ControlsPanel = Panel("ControlsPanel", menu.levelsPanel, false);
        Btn("ControlsOk", panels.ControlsPanel, panels.CloseControlsPanel);
        // Closing this offer switches the Grid back on rather than the main panel.
        panels.VkPanel = VkPanel("VkOffer", menu.levelsPanel, panels.LevelsPanel);
        Btn("Back", menu.levelsPanel, menu.BackButton);

        menu.exitPanel = Panel("ExitPanel", canvas, false);
        Btn("Exit", menu.exitPanel, menu.ExitButton);
        // "Stay" just runs BackButton, the same handler as the other panels' Back.
        Btn("Stay", menu.exitPanel, menu.BackButton);
        menu.loadingPanel = Panel("LoadingPanel", canvas, false);
        Label("Loading", menu.loadingPanel, "Loading...");
        menu.tutorialPanel = Panel("TutorialPanel", canvas, false);
        // The tutorial's Go button runs the same PlayButton as the main Play button.
        Btn("Go", menu.tutorialPanel, menu.PlayButton);
        menu.VkPanel = VkPanel("VkPanel", canvas, menu.mainPanel);

        var info = canvas.AddComponent<LevelsInfo>();
        info.hasLevels = true;
        info.levelsCount = 3;
        info.container = panels.LevelsPanel;
        // The level button template lives under a second, top-level inactive Prefabs object. Its
        // Lock image and Buy button are its children.
        info.buttonPrefab = Btn("Level", Go("Prefabs", null, false)).gameObject.AddComponent<Level>();
        info.buttonPrefab.LockObject = Img("Lock", info.buttonPrefab.gameObject).gameObject;
        info.buttonPrefab.BuyButton = Btn("Buy", info.buttonPrefab.gameObject).gameObject;
        // The Buy button points at the template's own Level component, with a cost of 50 and a
        // Cost label that is a child of the button.
        Set(info.buttonPrefab.BuyButton.AddComponent<BuyLevelButton>(), "_linkedLevel", info.buttonPrefab, "_cost", 50,
            "_costText", Label("Cost", info.buttonPrefab.BuyButton));

        var promo = canvas.AddComponent<PromoManagerScript>();
        promo.PromoPanel = Panel("PromoPanel", canvas, false);
        // PromoImage is the Image of the Promo button, so clicking the shown image runs
        // OnClickPromo.
        promo.PromoImage = Btn("Promo", promo.PromoPanel, promo.OnClickPromo).image;
        Btn("PromoClose", promo.PromoPanel, promo.ClosePromo);
    }

    static void Race(int level)
    {
        Go("TrackManager", null, true, typeof(TrackManager));
        var presets = new GameObject[4];
        for (var p = 0; p < presets.Length; p++)
        {
            // Two directions round two circles; waypoint 0 is the start line, the grid stands behind it.
            presets[p] = Go("Track" + p, null, false);
            // Integer division pairs the presets: p 0 and 1 get radius 100, and p 2 and 3 get
            // radius 150.
            var radius = 100 + 50 * (p / 2);
            for (var i = 0; i < 6; i++)
            {
                // Even presets step +60 degrees per waypoint and odd ones -60 degrees, so each
                // pair runs the same circle in opposite directions.
                var angle = (p % 2 == 0 ? 1 : -1) * i * Math.PI / 3;
                var waypoint = Go("WP" + i, presets[p]);
                // The circles centre on x 250, z 250, with waypoint 0 at the low-z end. For radius
                // 100, waypoint 0 is at (250, 0, 150) and waypoint 1 is near (336.6, 0, 200) in
                // preset 0 or (163.4, 0, 200) in preset 1.
                waypoint.transform.position = new Vector3(250 + radius * (float)Math.Sin(angle), 0, 250 - radius * (float)Math.Cos(angle));
                // Index is the waypoint's place round the circle, and its checkpoint and finish
                // markers start hidden. The preset is inactive, so Waypoint.Awake registers with
                // TrackManager only once a preset is switched on, by which time
                // TrackManager.Instance exists.
                Set(waypoint.AddComponent<Waypoint>(), "Index", i, "_checkpoint", Go("Checkpoint", waypoint, false), "_finish", Go("Finish", waypoint, false));
            }
            for (var i = 0; i < 5; i++)
            {
                // There are five start spots 5 apart, from x 240 to 260, at z 235 minus the
                // radius. That puts them 15 behind waypoint 0; for radius 100 they sit at z 135
                // against the line's z 150.
                Go("Start" + i, presets[p], true, typeof(StartPositionScript)).transform.position = new Vector3(240 + 5 * i, 0, 235 - radius);
            }
        }
        // The MainCamera tag is the one Camera.main looks up.
        Go("MainCamera", null, true, typeof(Camera), typeof(RCCCarCamera)).tag = "MainCamera";
        var prefabs = Go("Prefabs", null, false);
        var cars = new GameObject[5];
        for (var i = 0; i < cars.Length; i++)
        {
            // These are five player car templates under the inactive Prefabs object. Each has an
            // Arrow 3 above it and a cockpit camera switched off.
            cars[i] = Go("PlayerCar" + i, prefabs, true, typeof(Rigidbody), typeof(RCCCarControllerV2));
            Set(cars[i].AddComponent<PlayerCar>(), "_arrowCockpitPosition", new Vector3(0, 1, 1));
            Go("Arrow", cars[i], true, typeof(NavigationArrow)).transform.localPosition = new Vector3(0, 3, 0);
            Go("CockpitCamera", cars[i], true, typeof(Camera)).GetComponent<Camera>().enabled = false;
        }
        // The single AI template reaches GameManager as a one-element array.
        var aiCars = new[] { Go("AICar", prefabs, true, typeof(Rigidbody), typeof(AICar)) };
        // The barrel is created active as part of the scene, not as a template.
        Set(Go("Barrel", null, true, typeof(MovableStaticObject)).GetComponent<MovableStaticObject>(), "_mass", 20);

        var canvas = Panel("Canvas", null);
        var menu = canvas.AddComponent<GameMenu>();
        menu.CanContinue = true;
        menu.gamePanel = Panel("GamePanel", canvas);
        var laps = Label("Laps", menu.gamePanel);
        var place = Label("Place", menu.gamePanel);
        var respawn = Btn("Respawn", menu.gamePanel);
        var camera = Btn("Camera", menu.gamePanel);
        Btn("Pause", menu.gamePanel, menu.OnPause);
        menu.userPanel = Panel("Controls", canvas);
        // One empty panel is made per ControlType name, all under the Controls panel that
        // ControlsManager gets as its root.
        foreach (var type in Enum.GetNames(typeof(ControlsManager.ControlType))) Panel(type, menu.userPanel);
        Set(canvas.AddComponent<ControlsManager>(), "_rootPanel", menu.userPanel);
        menu.pausePanel = Panel("PausePanel", canvas, false);
        Btn("Resume", menu.pausePanel, menu.OnBack);
        Btn("Restart", menu.pausePanel, menu.OnRestart);
        menu.endPanel = Panel("EndPanel", canvas, false);
        // This reads winMessage at build time, so the label starts with whatever GameMenu holds at
        // this point.
        menu.finalLabel = Label("Final", menu.endPanel, menu.winMessage);
        menu.scoresLabel = Label("Score", menu.endPanel);
        menu.positionLabel = Label("FinalPlace", menu.endPanel);
        Btn("Next", menu.endPanel, menu.OnNextLevel);
        Btn("Restart", menu.endPanel, menu.OnRestart);
        // Pause and end panels each get their own Menu and Shop buttons, with the same handlers.
        // Names repeat, but GameObject.Find skips inactive objects, so Host reaches the copy that
        // is showing.
        foreach (var panel in new[] { menu.pausePanel, menu.endPanel })
        {
            Btn("Menu", panel, menu.OnMenu);
            Btn("Shop", panel, menu.OnShop);
        }
        menu.continuePanel = Panel("ContinuePanel", canvas, false);
        var continueMenu = menu.continuePanel.AddComponent<ContinueMenu>();
        // Offer shows first. Watched, which holds the Continue button, starts hidden.
        continueMenu.FirstPanel = Panel("Offer", menu.continuePanel);
        continueMenu.SecondPanel = Panel("Watched", menu.continuePanel, false);
        continueMenu.VideoAdButton = Btn("Video", continueMenu.FirstPanel);
        continueMenu.CancelButton = Btn("NoThanks", continueMenu.FirstPanel);
        continueMenu.ContinueButton = Btn("Continue", continueMenu.SecondPanel);
        menu.loadingPanel = Panel("LoadingPanel", canvas, false);

        var minimap = Panel("Minimap", canvas).AddComponent<MinimapScript>();
        // Each pointer is an Image child of the minimap. The cast holds because Img always adds a
        // RectTransform.
        Func<string, RectTransform> pointer = name => (RectTransform)Img(name, minimap.gameObject).transform;
        minimap.MapImage = pointer("Map");
        minimap.MapImage.rect = new Rect(0, 0, 200, 200);
        minimap.PointerPlayer = pointer("PlayerPointer");
        // There is one AI pointer per opponent, as many as GameManager.OpponentsCount.
        minimap.PointerAIs = Enumerable.Range(0, GameManager.OpponentsCount).Select(i => pointer("AIPointer" + i)).ToArray();
        minimap.Checkpoints = new[] { pointer("NearCheckpoint"), pointer("FarCheckpoint") };
        minimap.Track = Go("Terrain", null, true, typeof(Terrain)).GetComponent<Terrain>();
        // A 500 by 500 terrain covers every track. With the centre at 250 and a radius of at most
        // 150, all waypoints fall between 100 and 400 on both axes.
        minimap.Track.terrainData = new TerrainData { size = new Vector3(500, 50, 500) };
        Func<int, Sprite[]> maps = id => new[] { Art("Level" + id + "Map0"), Art("Level" + id + "Map1") };
        // Each level gets two map sprites, named LevelNMap0 and LevelNMap1.
        Set(minimap, "Level1Tracks", maps(1), "Level2Tracks", maps(2), "Level3Tracks", maps(3));

        // Only level 3 gets the tutorial manager and its end text.
        if (level == 3)
        {
            var tutorial = canvas.AddComponent<TutorialManagerScript>();
            tutorial.TutorialPanel = Panel("TutorialPanel", canvas, false);
            Label("TutorialEnd", tutorial.TutorialPanel, "Every level is won!");
        }

        // GameManager is created last, after the UI, templates and presets it refers to. Its
        // template arrays are set by field name through Set.
        var manager = Go("GameManager", null, true, typeof(GameManager)).GetComponent<GameManager>();
        manager.RespawnButton = respawn;
        manager.CamButton = camera;
        manager.LapsTitle = laps;
        manager.PositionTitle = place;
        Set(manager, "_carAIPrefabs", aiCars, "_carPlayerPrefabs", cars, "_trackPresets", presets);
    }

    static void Shop()
    {
        var shopMenu = Go("ShopMenu", null, true, typeof(ShopMenu)).GetComponent<ShopMenu>();
        var shop = Panel("Shop", Panel("Canvas", null)).AddComponent<ShopManagerScript>();
        shopMenu.ShopPanel = shop.gameObject;
        shop.VideoAdPanel = Panel("VideoOffer", shop.gameObject, false);
        Btn("Watch", shop.VideoAdPanel, shop.OnAdClick);
        Btn("NoThanks", shop.VideoAdPanel, shop.OnCancelClick);
        // The Items panel starts hidden, like the video offer.
        shop.ShopPanel = Panel("Items", shop.gameObject, false);
        shop.TitleText = Label("Title", shop.ShopPanel);
        shop.ScoreText = Label("Score", shop.ShopPanel);
        shop.LeftButton = Btn("Left", shop.ShopPanel);
        shop.RightButton = Btn("Right", shop.ShopPanel);
        // There are five sheet buttons, named Sheet1 to Sheet5, carrying _index 0 to 4.
        shop.SheetButtons = Enumerable.Range(0, 5).Select(i => Btn("Sheet" + (i + 1), shop.ShopPanel)).ToArray();
        for (var i = 0; i < shop.SheetButtons.Length; i++) Set(shop.SheetButtons[i].gameObject.AddComponent<SheetButtonScript>(), "_index", i);
        var slot = Panel("Slot", shop.ShopPanel).AddComponent<ShopItemScript>();
        slot.ItemPosition = Go("ModelPosition", slot.gameObject).transform;
        slot.ItemCostText = Label("Price", slot.gameObject);
        slot.BuyButton = Btn("Buy", slot.gameObject);
        slot.LockImage = Img("Lock", slot.gameObject).gameObject;
        shop.ShopItems = new[] { slot };
        var prefabs = Go("Prefabs", null, false);
        // There are five car models under an inactive Prefabs object. No track models are given:
        // TrackPrefs is an empty array rather than null.
        shop.CarPrefs = Enumerable.Range(0, 5).Select(i => Go("CarModel" + i, prefabs)).ToArray();
        shop.TrackPrefs = new GameObject[0];
        Set(shop, "_videoReward", 500);
        Btn("Back", shop.ShopPanel, shopMenu.OnBack);
        Btn("Play", shop.ShopPanel, shopMenu.OnPlay);
    }

    /// <summary>
    /// Builds a hidden panel whose Join button carries an OpenURL with a link. Close hides the
    /// panel and shows closedTo; the lambda holds on to both objects.
    /// </summary>
    static GameObject VkPanel(string name, GameObject parent, GameObject closedTo)
    {
        var panel = Panel(name, parent, false);
        Set(Btn("Join", panel).gameObject.AddComponent<OpenURL>(), "_url", "http://vk.com/sample_community");
        Btn("Close", panel, () =>
        {
            panel.SetActive(false);
            closedTo.SetActive(true);
        });
        return panel;
    }

    /// <summary>
    /// Creates an object with the given components and parents it with worldPositionStays false, so
    /// its local position, rotation and scale are kept rather than its world ones.
    /// </summary>
    static GameObject Go(string name, GameObject parent, bool active = true, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // Activeness is set after parenting. An active child under an inactive parent still stays
        // asleep, which is what the Prefabs roots rely on.
        go.SetActive(active);
        return go;
    }

    static GameObject Panel(string name, GameObject parent, bool active = true)
    {
        return Go(name, parent, active, typeof(RectTransform));
    }

    static Image Img(string name, GameObject parent)
    {
        return Go(name, parent, true, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick = null)
    {
        // Image is added before Button so the button has a graphic. A null onClick adds no
        // listener.
        var button = Go(name, parent, true, typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        // Labels default to an empty text, which Host.State leaves out.
        var label = Go(name, parent, true, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    static Sprite Art(string name)
    {
        // The sprite carries only a name.
        return new Sprite { name = name };
    }

    /// <summary>Sets fields by name, public or [SerializeField], as the inspector does.</summary>
    static void Set(object target, params object[] fieldsAndValues)
    {
        // Pairs are read as name then value. An odd count throws IndexOutOfRangeException on the
        // last name, and an unknown name gives a null FieldInfo, so SetValue throws
        // NullReferenceException. A value of the wrong type throws ArgumentException. GetField
        // does not find private fields declared on a base class.
        for (var i = 0; i < fieldsAndValues.Length; i += 2)
        {
            target.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fieldsAndValues[i + 1]);
        }
    }
}
