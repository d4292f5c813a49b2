/*
 * Builds every object of scene Main in code and ties each one to the game's scripts. Build goes in
 * order: the GameManager and all UI panels, then the cameras, the ball, the three terrain pieces
 * with their colliders, the Finish, the borders, a Bézier mover and a test cube. Every UI button
 * comes from Press, which binds the click to a method on a component that already exists, so a
 * component must be added before its buttons are made. Positions passed to the helpers are world
 * coordinates. An object made with active false hides its whole subtree from GameObject.Find and
 * FindObjectsOfType until it is activated.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene "Main" as the game's scene holds it, wired as the scene wires it. Art is blank
/// placeholders with names, so that "show" tells them apart. The track lets a run play out with no
/// input: the ball flies at y 10 through a speed gate and over an obstacle on each of the three
/// terrain pieces, to the Finish at z 1200.
/// </summary>
public static class MainScene
{
    public static void Build()
    {
        // Made first, so that its Start runs before the Player's.
        GameObject manager = new GameObject("GameManager");
        GameManager gm = manager.AddComponent<GameManager>();
        gm.bgMusic = manager.AddComponent<AudioSource>();

        // Canvas is made with new GameObject rather than Make, so it is a root at the origin, and
        // every panel below hangs under it.
        GameObject canvas = gm.mCanvas = new GameObject("Canvas");
        GameObject menu = gm.MenuUI = Make("MenuUI", canvas);
        gm.TotalCoin = Label("TotalCoin", menu);
        gm.TotalCoin.text = "0";
        // Each Press binds a method of this GameManager instance to the button's click; the
        // manager keeps the returned Image, not the Button.
        gm.SpeedImg = Press("SpeedButton", menu, gm.SpeedButton);
        gm.GoldImg = Press("GoldButton", menu, gm.GoldButton);
        gm.EarningButtonImg = Press("EarningButton", menu, gm.EarningButton);
        gm.SettingImg = Press("SettingButton", menu, gm.SettingButton);
        // Each pair is named with the suffixes _0 and _1, so speedSprites holds speed_0 and
        // speed_1; show prints these names for an image's sprite.
        gm.speedSprites = Sprites("speed");
        gm.goldSprites = Sprites("gold");
        gm.earnSprites = Sprites("earn");
        gm.settingSprites = Sprites("setting");
        // The three shop modules go into uIInfoModules in the order SpeedUp, GoldEarn, OffEarn,
        // and each is bound to its own buy method on the manager.
        gm.uIInfoModules.Add(Module(ModuleType.SpeedUp, menu, gm.BuySpeeding));
        gm.uIInfoModules.Add(Module(ModuleType.GoldEarn, menu, gm.BuyGoldEarn));
        gm.uIInfoModules.Add(Module(ModuleType.OffEarn, menu, gm.BuyEarning));
        // The setting page is a child of MenuUI, so it is active in the hierarchy only while the
        // menu is; Setting is added before its buttons because their click actions are its
        // methods.
        GameObject settingPage = gm.SettingPage = Make("SettingPage", menu);
        Setting setting = settingPage.AddComponent<Setting>();
        setting.MusicImg = Press("MusicButton", settingPage, setting.SetMusicToggle);
        setting.ShockImg = Press("ShockButton", settingPage, setting.SetShockToggle);
        setting.MusicSprites = Sprites("music");
        setting.ShockSprites = Sprites("shock");
        // PlayButton's Image is not kept; only its click, which calls gm.PlayButton, matters.
        Press("PlayButton", menu, gm.PlayButton);

        gm.HUdUI = Make("HUdUI", canvas);
        gm.Coins = Label("Coins", gm.HUdUI);

        gm.GameOverUI = Make("GameOverUI", canvas);
        gm.LoseImage = Make("LoseImage", gm.GameOverUI);
        gm.LoseImage.AddComponent<Image>().sprite = new Sprite { name = "lose" };
        // Made inactive, so this panel and each label and button under it stay out of
        // GameObject.Find and FindObjectsOfType until it is activated.
        GameObject overCoins = gm.CoinEarnedAfterGameOver = Make("CoinEarnedAfterGameOver", gm.GameOverUI, false);
        gm.EarnedMoney = Label("EarnedMoney", overCoins);
        gm.DoubleEarnedMoney = Label("DoubleEarnedMoney", overCoins);
        gm.ActualCoinText = Label("ActualCoinText", overCoins);
        // Three objects are named Collect: this one and those under coinafterfinish and
        // offLineBar. A plain "click Collect" finds the first active one in creation order, and a
        // path such as CoinEarnedAfterGameOver/Collect picks this one.
        Press("Collect", overCoins, gm.CollectCoinAfterOver);
        // .gameObject gives the button's own object, so the manager holds something it can
        // SetActive.
        gm.OverCollectx2Btn = Press("OverCollectx2Btn", overCoins, gm.CollectDoubleCoinAfterOver).gameObject;

        gm.GameWinUI = Make("GameWinUI", canvas);
        gm.Particleobj = Make("Particle", gm.GameWinUI, false);
        // Eight rows, Achievement1 to Achievement8. Each Achievement gets Num equal to its row
        // number and four labels named Num, Name, Coin and Multiple, and it is appended to
        // gm.achievements in row order, so index 0 is row 1.
        for (int i = 1; i <= 8; i++)
        {
            GameObject row = Make("Achievement" + i, gm.GameWinUI);
            Achievement achievement = row.AddComponent<Achievement>();
            achievement.Num = i;
            achievement.NumText = Label("Num", row);
            achievement.NameText = Label("Name", row);
            achievement.CoinText = Label("Coin", row);
            achievement.MultipleText = Label("Multiple", row);
            gm.achievements.Add(achievement);
        }
        Press("Next", gm.GameWinUI, gm.ShowWinCollect);
        GameObject winCoins = gm.coinafterfinish = Make("coinafterfinish", gm.GameWinUI, false);
        gm.EarnedMoneyWin = Label("EarnedMoneyWin", winCoins);
        gm.DoubleEarnedMoneyWin = Label("DoubleEarnedMoneyWin", winCoins);
        gm.ActualCoinWinText = Label("ActualCoinWinText", winCoins);
        Press("Collect", winCoins, gm.CollectCoinAfterWin);
        gm.WinCollectx2Btn = Press("WinCollectx2Btn", winCoins, gm.CollectDoubleCoinAfterWin).gameObject;

        gm.evaluation = Make("EvaluationPanel", canvas);
        EvaluationPanel evaluation = gm.evaluation.AddComponent<EvaluationPanel>();
        // A null action adds no listener here; Press returns only the Image, so GetComponent
        // fetches the Button that the panel receives.
        evaluation.EvaluationBtn = Press("Rate", gm.evaluation, null).GetComponent<Button>();
        evaluation.CloseBtn = Press("Close", gm.evaluation, null).GetComponent<Button>();

        OfflineEarningTimer offline = Make("OfflineEarningTimer", canvas).AddComponent<OfflineEarningTimer>();
        offline.offLineBar = Make("offLineBar", offline.gameObject, false);
        offline.CollectText = Label("CollectText", offline.offLineBar);
        offline.Collectx2Text = Label("Collectx2Text", offline.offLineBar);
        Press("Collect", offline.offLineBar, offline.CollectHandle);
        offline.CollectBtnx2 = Press("CollectBtnx2", offline.offLineBar, offline.Collectx2Handle).gameObject;

        // Made directly rather than with Make so that its transform is a RectTransform, which
        // objects from Make do not get.
        GameObject hud = new GameObject("PlayerHud", typeof(RectTransform));
        hud.transform.parent = canvas.transform;
        PlayerHud playerHud = hud.AddComponent<PlayerHud>();
        // This controller is given to the ball's PlayerController below as leftController.
        SimpleTouchController joystick = Make("Joystick", canvas).AddComponent<SimpleTouchController>();

        // With the camera at (0, 15, -20) and the ball at (0, 10, 0), CameraController's Start
        // fixes an offset of (0, 5, -20), which keeps it 5 above and 20 behind the ball.
        GameObject camera = Make("Main Camera", null, 0, 15, -20);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        CameraController cameraController = camera.AddComponent<CameraController>();
        cameraController.speedEffect = Make("SpeedEffect", camera, false);
        camera.AddComponent<takeScreenShot>();
        // A second camera, 10 units nearer the ball's start than Main Camera; SmoothFollow
        // receives the ball as its target below.
        GameObject followCamera = Make("FollowCamera", null, 0, 15, -10);
        followCamera.AddComponent<Camera>();
        SmoothFollow smoothFollow = followCamera.AddComponent<SmoothFollow>();

        // The ball starts at height 10, the same height as the Point gates and the Finish centre
        // below.
        GameObject ball = Make("Player", null, 0, 10, 0);
        ball.tag = "Player";
        PlayerController player = ball.AddComponent<PlayerController>();
        ball.AddComponent<CapsuleCollider>();
        ball.AddComponent<Rigidbody>();
        player.CrossParticle = Make("CrossParticle", ball, false);
        player.DeadParticle = Make("DeadParticle", ball, false);
        player.leftController = joystick;
        player.inputsmoothness = 50;
        Make("Shadow", null, 0, 0.1f, 0).AddComponent<Shadow>().player = ball.transform;
        // One chained assignment gives the HUD, Main Camera and FollowCamera the same target;
        // CameraController's Start reads target.position, so this must be set before that Start
        // runs.
        playerHud.target = cameraController.target = smoothFollow.target = ball.transform;

        TerrainManager terrainManager = Make("TerrainManager", null).AddComponent<TerrainManager>();
        for (int i = 0; i < 3; i++)
        {
            // Pieces sit at z 0, 400 and 800. Box positions are world positions, so for i = 1 the
            // Point at world z 500 lies 100 into its piece.
            GameObject piece = Make("Terrain" + (i + 1), terrainManager.gameObject, 0, 0, 400 * i);
            // Point is a trigger 480 wide and 40 high at y 10, across the ball's line at z 100,
            // 500 and 900.
            Box("Point", piece, new Vector3(0, 10, 100 + 400 * i), new Vector3(480, 40, 1), true);
            // Obstacle is a solid block centred at y 2 and 4 high, so its top is at y 4, below the
            // ball at y 10; it sits at z 250, 650 and 1050.
            Box("Obstacle", piece, new Vector3(0, 2, 250 + 400 * i), new Vector3(40, 4, 20), false).tag = "Obstacle";
            // ObstacleZone is a trigger over the same spot, centred at y 8 and 8 high, so it spans
            // y 4 to 12 and includes the ball's height; both boxes carry the Obstacle tag.
            Box("ObstacleZone", piece, new Vector3(0, 8, 250 + 400 * i), new Vector3(40, 8, 40), true).tag = "Obstacle";
            terrainManager.terrains.Add(piece.transform);
        }
        // The Finish is 522 wide, centred on x 11, so it spans x -250 to 272 and covers the whole
        // gap between the borders.
        Box("Finish", null, new Vector3(11, 10, 1200), new Vector3(522, 400, 2), true);
        foreach (float x in new[] { -245f, 267f })
        {
            // Each border is 6 wide, so the left one spans x -248 to -242 and the right one 264 to
            // 270. Centred at z 595 with a length of 1190, they run from z 0 to 1190, ending 10
            // short of the Finish.
            GameObject border = Box(x < 0 ? "BorderLeft" : "BorderRight", null, new Vector3(x, 10, 595), new Vector3(6, 400, 1190), true);
            border.AddComponent<SpriteRenderer>();
            border.AddComponent<Border>();
        }

        BezierController mover = Make("BezierMover", null, 0, 50, 0).AddComponent<BezierController>();
        // Three control points make a quadratic curve from (0, 50, 0), which is the mover's own
        // start, to (-100, 50, 600).
        mover.path = new[] { new BezierPath { points = new[] { new Vector3(0, 50, 0), new Vector3(100, 80, 300), new Vector3(-100, 50, 600) } } };
        mover.speed = 0.1f;

        // TestCube is a solid 1-unit box at x 1000, far outside the borders.
        GameObject tester = Box("TestCube", null, new Vector3(1000, 0, 0), new Vector3(1, 1, 1), false);
        tester.AddComponent<PlayerTest>();
        tester.AddComponent<MouseTest>();
    }

    /// <summary>
    /// The object is parented first and then placed, so x, y and z are world coordinates whatever
    /// the parent's position; a null parent leaves a root object.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// A bool third argument selects this overload, since false is not a float; children made later
    /// under an inactive object are inactive in the hierarchy too.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active)
    {
        GameObject go = Make(name, parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a Collider of the given size; trigger true makes it a trigger instead of a solid box.
    /// </summary>
    static GameObject Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger)
    {
        GameObject go = Make(name, parent, position.x, position.y, position.z);
        Collider collider = go.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// Each label is a child object named after it, so Label("Coins", gm.HUdUI) makes HUdUI/Coins.
    /// </summary>
    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    /// <summary>A visible button with its image; the click calls the action.</summary>
    static Image Press(string name, GameObject parent, UnityAction action)
    {
        GameObject go = Make(name, parent);
        Image image = go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // A null action leaves the button without any listener, as for Rate and Close.
        if (action != null)
        {
            button.onClick.AddListener(action);
        }
        // Returns the Image; callers that need the Button or its object use GetComponent<Button>()
        // or .gameObject.
        return image;
    }

    /// <summary>
    /// Sprites("music"), for example, gives music_0 and then music_1.
    /// </summary>
    static Sprite[] Sprites(string name) => new[] { new Sprite { name = name + "_0" }, new Sprite { name = name + "_1" } };

    static UIInfoModule Module(ModuleType type, GameObject parent, UnityAction buy)
    {
        // The module's object is named after the enum member, such as SpeedUp, and its icon sprite
        // after it plus _icon, such as SpeedUp_icon.
        UIInfoModule module = Make(type.ToString(), parent).AddComponent<UIInfoModule>();
        module.module = type;
        module.ModuleIcon = new Sprite { name = type + "_icon" };
        module.Title = Label("Title", module.gameObject);
        module.CostCoinText = Label("Cost", module.gameObject);
        module.LevelText = Label("Level", module.gameObject);
        // The label named Desc is the one stored as LevelValueText.
        module.LevelValueText = Label("Desc", module.gameObject);
        module.ModuleIconImage = Make("Icon", module.gameObject).AddComponent<Image>();
        // The Buy button's Image goes to btn, and its click calls the buy action passed in.
        module.btn = Press("Buy", module.gameObject, buy);
        return module;
    }
}
