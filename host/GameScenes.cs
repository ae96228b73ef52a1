// The start's scenes, built in code as Unity would load them from scene files: scene 0 (loading) and
// scene 1 (main), every script of src/ with its serialized fields set as the scripts expect.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameScenes
{
    public const int SmallAdSlots = 3;

    /// <summary>
    /// Starts the game from nothing, as the engine does: resources, scenes, then scene 0.
    /// </summary>
    public static void Boot(string crossPromotionUrl)
    {
        EngineLoop.Reset();
        SystemGenerator.isInitSystem = false;
        GameAssets.Register();
        EngineLoop.RegisterScene(0, BuildLoading);
        EngineLoop.RegisterScene(1, () => BuildMain(crossPromotionUrl));
        SceneManager.LoadScene(0);
    }

    static void BuildLoading()
    {
        GameObject go = new GameObject("Loading");
        SystemGenerator generator = go.AddComponent<SystemGenerator>();
        LoadingMenu menu = go.AddComponent<LoadingMenu>();
        menu.systemGenerator = generator;
        menu.mainSceneIndex = 1;
        menu.defaultLoadingTime = 1f;
    }

    // ---------------------------------------------------------------- small builders

    static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static SpriteRenderer Sprite(string name, Transform parent, string sprite, float x = 0, float y = 0)
    {
        SpriteRenderer sr = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
        sr.sprite = sprite == null ? null : GameAssets.Sprite(sprite);
        return sr;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent, 0, 0, true).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Img(string name, Transform parent, string sprite)
    {
        Image i = Obj(name, parent, 0, 0, true).AddComponent<Image>();
        i.sprite = sprite == null ? null : GameAssets.Sprite(sprite);
        return i;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Obj(name, parent, 0, 0, true);
        go.AddComponent<Image>().sprite = GameAssets.Sprite("button");
        Button b = go.AddComponent<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    static Animator Anim(GameObject go, params object[] nameLength)
    {
        Animator a = go.AddComponent<Animator>();
        for (int i = 0; i < nameLength.Length; i += 2)
            a.AddState((string)nameLength[i], Convert.ToSingle(nameLength[i + 1]));
        return a;
    }

    static void Set(object target, string field, object value) => GameAssets.Set(target, field, value);

    static GroupUIImageInfo Toggle(Image target, string name)
    {
        return new GroupUIImageInfo { target = target, on = GameAssets.Sprite(name + "_on"), off = GameAssets.Sprite(name + "_off") };
    }

    static void Effects(BaseVisualDictionary dict, Transform root, string[] ids)
    {
        List<object> infos = new List<object>();
        foreach (string id in ids)
            infos.Add(GameAssets.Make(typeof(BaseVisualDictionary), "VisualEffectInformation", "id", id, "obj", GameAssets.Effect(id)));
        Set(dict, "rootPosition", root);
        Set(dict, "infos", infos.ToArray());
    }

    // ---------------------------------------------------------------- scene 1

    static void BuildMain(string crossPromotionUrl)
    {
        // Camera with its three behaviours: home, world, game, in that order.
        GameObject camObj = Obj("Main Camera", null, 0, 0);
        camObj.tag = "MainCamera";
        camObj.transform.position = new Vector3(0, 0, -10);
        camObj.AddComponent<Camera>().orthographicSize = 5;
        CameraRaycaster raycaster = camObj.AddComponent<CameraRaycaster>();
        raycaster.circleArea = 0.1f;
        raycaster.castingLayer = 1 << GameAssets.MapLayer;
        HomeCameraBehaviour home = camObj.AddComponent<HomeCameraBehaviour>();
        Set(home, "gameRectPos", new Vector3(0, 0, -10));
        WorldCameraBehaviour world = camObj.AddComponent<WorldCameraBehaviour>();
        world.lerpValue = 0.25f;
        world.uiworldRatio = 0.004f;
        Set(world, "offset", new Vector3(0, 0, -10));
        GameCameraBehaviour game = camObj.AddComponent<GameCameraBehaviour>();
        Set(game, "gameRectPos", new Vector3(0, 0, -10));
        CameraBehaviourManager manager = camObj.AddComponent<CameraBehaviourManager>();
        Set(manager, "behaviours", new CameraBehaviour[] { home, world, game });

        Obj("EventSystem", null).AddComponent<EventSystem>();

        GameObject resources = Obj("ResourceSystem", null);
        SpriteMapper mapper = resources.AddComponent<SpriteMapper>();
        List<SpriteMapperElement> mappers = new List<SpriteMapperElement>();
        foreach (string key in new[] { "numb_0", "numb_1", "numb_2", "numb_3", "numb_4", "numb_5", "numb_6", "numb_7", "numb_8", "numb_9",
            "icon_lock", "icon_normal", "icon_passed", "star_0", "star_1", "star_2", "star_3" })
            mappers.Add(new SpriteMapperElement { name = key, sprite = GameAssets.Sprite(key) });
        Set(mapper, "mappers", mappers.ToArray());
        Set(resources.AddComponent<ResourceSystem>(), "m_spriteMapper", mapper);

        GameObject worldObj = BuildWorld();
        GameObject gameplayObj = BuildGameplay(out BubbleCannon cannon);

        GameObject homeObj = Obj("Home", null);
        SpriteRenderer homeBg = Sprite("HomeBackground", homeObj.transform, "home_background");
        homeBg.gameObject.AddComponent<AutoScaleBackground>();
        Sprite("Logo", homeObj.transform, "logo", 0, 2.5f).gameObject.AddComponent<AutoScaleElement>();
        Sprite("HomeWitch", homeObj.transform, "witch", 0, -1.5f);

        BuildUI(homeObj, worldObj, gameplayObj, cannon, crossPromotionUrl);
    }

    static GameObject BuildWorld()
    {
        GameObject worldObj = Obj("World", null);
        WorldManager worldManager = worldObj.AddComponent<WorldManager>();
        LevelFactory factory = Obj("LevelFactory", worldObj.transform).AddComponent<LevelFactory>();
        factory.prefabPath = "LevelInstance";
        factory.preloadInstance = GameSystem.MAX_LEVEL;

        // The map root: its parts, then the top sprite as the last child.
        GameObject map = Obj("Map", worldObj.transform);
        MapGenerator generator = map.AddComponent<MapGenerator>();
        generator.BASE_WIDTH = 720;
        Set(generator, "factory", factory);
        GameObject part = Sprite("MapPart", map.transform, "map_part", 0, 8).gameObject;
        part.AddComponent<MapPart>();
        Transform points = Obj("Points", part.transform).transform;
        for (int i = 0; i < GameSystem.MAX_LEVEL; i++)
            Obj("Point" + (i + 1), points, i % 2 == 0 ? -1f : 1f, -5 + i * 10f / Mathf.Max(1, GameSystem.MAX_LEVEL - 1));
        Sprite("MapTop", map.transform, "map_top", 0, 16);

        SpriteRenderer bird = Sprite("Bird", worldObj.transform, "bird");
        BirdControl birdControl = bird.gameObject.AddComponent<BirdControl>();
        Set(birdControl, "wink", GameAssets.Sprite("bird_wink"));
        Set(birdControl, "normal", GameAssets.Sprite("bird"));
        Set(worldManager, "mapGenerator", generator);
        Set(worldManager, "bird", bird.transform);
        return worldObj;
    }

    static GameObject BuildGameplay(out BubbleCannon cannon)
    {
        GameObject gameplayObj = Obj("Gameplay", null);
        Transform root = gameplayObj.transform;
        Sprite("GameBackground", root, "game_background").gameObject.AddComponent<AutoScaleBackground>();
        Sprite("Leaves", root, "leaves").gameObject.AddComponent<AutoAnchorPosition>().verAnchor = VerticalAnchor.Top;

        // The grid slides down from above to the play area; its top row is the ceiling.
        GameObject gridObj = Obj("Grid", root, -2.5f, 8.5f);
        BubbleFactory factory = gridObj.AddComponent<BubbleFactory>();
        Set(factory, "spawnRoot", gridObj.transform);
        Set(factory, "preloadCount", 80);
        Set(factory, "bbTemplate", GameAssets.BubbleTemplate);
        Transform top = Obj("Top", gridObj.transform, 0, 0.28f).transform;
        GameObject walls = Obj("Walls", root);
        Boundary boundary = walls.AddComponent<Boundary>();
        Set(boundary, "left", Obj("Left", walls.transform, -2.8f, 0).transform);
        Set(boundary, "right", Obj("Right", walls.transform, 2.8f, 0).transform);
        Set(boundary, "top", top);

        GameObject bottom = Obj("Bottom", root);
        Set(bottom.AddComponent<RepositionElement>(), "startPosition", new Vector3(0, -3, 0));
        GameObject cannonObj = Sprite("Cannon", bottom.transform, "cannon", 0, -3.6f).gameObject;
        Transform spawner = Obj("Spawner", cannonObj.transform, 0, 0.5f).transform;
        SpriteRenderer mainBullet = Sprite("MainBullet", bottom.transform, null, 0, -3.1f);
        SpriteRenderer subBullet = Sprite("SubBullet", bottom.transform, null, -0.9f, -3.9f);
        subBullet.transform.localScale = Vector3.one * 0.7f;
        GameObject witch = Sprite("Witch", bottom.transform, "witch", 1.4f, -3.8f).gameObject;
        SkeletonAnimationSetup(witch);
        WitchControl witchControl = witch.AddComponent<WitchControl>();
        foreach (string anim in new[] { "stay", "shoot", "win", "lose", "idle" })
            Set(witchControl, "anim_" + anim, anim);
        Sprite("RotateMarker", bottom.transform, "rotate_marker", 0, -3.1f).gameObject.AddComponent<RotateBubbleObject>();

        GameObject aimLine = Obj("AimLine", root);
        List<GameObject> aims = new List<GameObject>();
        for (int i = 0; i < 24; i++)
        {
            GameObject aim = Sprite("Aim" + (i + 1), aimLine.transform, "aim_1").gameObject;
            aim.AddComponent<AimObject>();
            aims.Add(aim);
        }
        GameObject showLine = Obj("ShowBubbleLine", root, 0, -2.6f);
        ShootContainer shootContainer = Obj("ShootContainer", root).AddComponent<ShootContainer>();
        shootContainer.castRadius = 0.25f;

        cannon = cannonObj.AddComponent<BubbleCannon>();
        cannon.spawner = spawner;
        cannon.speed = 14;
        List<object> shootables = new List<object>();
        foreach (int id in new[] { 1, 2, 3, 4, 5, 6, BehaviourDictionary.TYPE_MINE })
            shootables.Add(GameAssets.Make(typeof(BubbleCannon), "Shootable", "id", id, "sprite", GameAssets.Sprite("aim_" + id)));
        Set(cannon, "shootables", shootables.ToArray());
        Set(cannon, "factory", factory);
        Set(cannon, "aimObjects", aims.ToArray());
        Set(cannon, "shootContainer", shootContainer);
        Set(cannon, "mainBulletSr", mainBullet);
        Set(cannon, "subBulletSr", subBullet);
        Set(cannon, "showBubbleLine", showLine.transform);
        Set(cannon, "shootSound", "shoot");
        Set(cannon, "swapSound", "swap");
        Set(cannon, "minDist", 3f);
        Set(cannon, "updateDist", 12f);
        Set(cannon, "castUnitPerDist", 10);
        Set(cannon, "aimObjPerDist", 2f);
        Set(cannon, "bombId", BehaviourDictionary.TYPE_MINE);

        GameObject effects = Obj("Effects", root);
        IngameVisualDictionary ingame = effects.AddComponent<IngameVisualDictionary>();
        Effects(ingame, effects.transform, GameAssets.IngameEffectIds);
        Set(ingame, "effectModeObj", Obj("EffectMode", effects.transform));

        // The manager comes last so that its Awake finds the cannon side ready.
        BubbleGridManager grid = gridObj.AddComponent<BubbleGridManager>();
        Set(grid, "factory", factory);
        Set(grid, "sampleSprite", GameAssets.Sprite("bubble_1"));
        Set(grid, "distanceRatioPerRow", 0.866f);
        Set(grid, "wallBoundary", boundary);
        Set(grid, "repositionElements", new[] { bottom.GetComponent<RepositionElement>() });
        return gameplayObj;
    }

    static void SkeletonAnimationSetup(GameObject witch)
    {
        Spine.Unity.SkeletonAnimation skeleton = witch.AddComponent<Spine.Unity.SkeletonAnimation>();
        skeleton.AddAnimationData("stay", 2f);
        skeleton.AddAnimationData("shoot", 0.4f);
        skeleton.AddAnimationData("win", 1.5f);
        skeleton.AddAnimationData("lose", 1.5f);
        skeleton.AddAnimationData("idle", 1.2f);
    }

    // ---------------------------------------------------------------- UI

    static void BuildUI(GameObject homeObj, GameObject worldObj, GameObject gameplayObj, BubbleCannon cannon, string crossPromotionUrl)
    {
        Transform canvas = Obj("Canvas", null, 0, 0, true).transform;
        canvas.gameObject.AddComponent<CustomRaycaster>();

        // Home panel, the default one.
        GameObject homePanel = Obj("HomePanel", canvas, 0, 0, true);
        PanelMain panelMain = null;
        Transform h = homePanel.transform;
        GameObject play = Btn("Play", h, () => panelMain.OpenGameplay()).gameObject;
        Set(play.AddComponent<BouncyButtonAnimator>(), "animator", Anim(play, "bounce_idle", 1f, "bounce_idle2", 1f, "bounce", 0.5f));
        BouncyButtonAnimator bouncy = play.GetComponent<BouncyButtonAnimator>();
        Set(bouncy, "spawnInterval", 3f);
        Set(bouncy, "idle", "bounce_idle");
        Set(bouncy, "idle2", "bounce_idle2");
        Set(bouncy, "trigger", "bounce");
        GameObject worldButton = Btn("World", h, () => panelMain.OpenWorldPanel()).gameObject;
        Animation legacy = worldButton.AddComponent<Animation>();
        foreach (string clip in new[] { "button_idle", "button_pressed", "button_release" })
            legacy.AddClip(new AnimationClip(clip, 0.3f), clip);
        BouncyButtonLegacy bouncyLegacy = worldButton.AddComponent<BouncyButtonLegacy>();
        Set(bouncyLegacy, "anim", legacy);
        Set(bouncyLegacy, "spawnInterval", 3f);
        Set(bouncyLegacy, "idle", "button_idle");
        Set(bouncyLegacy, "pressed", "button_pressed");
        Set(bouncyLegacy, "offPressed", "button_release");
        SoundButton soundButton = homePanel.AddComponent<SoundButton>();
        Btn("Help", h, () => panelMain.OpenHelpPanel()).onClick.AddListener(() => soundButton.PlaySoundName("button"));
        Btn("Shop", h, () => panelMain.ButtonShop());
        Btn("Coins", h, () => panelMain.ButtonCoins());
        Btn("Facebook", h, () => panelMain.ButtonConnectFacebook());
        Image soundIcon = Btn("Sound", h, () => panelMain.ToggleSound()).GetComponent<Image>();
        Image musicIcon = Btn("Music", h, () => panelMain.ToggleMusic()).GetComponent<Image>();
        Btn("FreeCoins", h, () => UISystem.ShowPopup<PopupCoins>());
        Btn("Ads", h, () => UISystem.ShowPopup<PopupAds>());
        Btn("GameResult", h, () => UISystem.ShowPopup<PopupGameResult>());
        Btn("TapToSkip", h, () => UISystem.ShowPopup<PopupTapToSkip>());
        GameObject iapBanner = Img("IAPBanner", h, "iap_banner").gameObject;
        Transform cross = Obj("CrossPromo", h, 0, -500, true).transform;
        GameObject loading = Img("CrossLoading", cross, "loading").gameObject;
        panelMain = homePanel.AddComponent<PanelMain>();
        Set(panelMain, "mainObj", homeObj);
        Set(panelMain, "bgName", "bg_home");
        Set(panelMain, "buttonIAP", iapBanner);
        Set(panelMain, "UISoundInfo", Toggle(soundIcon, "sound"));
        Set(panelMain, "UIMusicInfo", Toggle(musicIcon, "music"));

        // Map panel.
        GameObject worldPanel = Obj("WorldPanel", canvas, 0, 0, true);
        PanelWorld panelWorld = null;
        Text worldCoins = Label("WorldCoins", worldPanel.transform);
        Btn("BuyCoins", worldPanel.transform, () => panelWorld.ButtonBuyCoins());
        Btn("InviteFriends", worldPanel.transform, () => panelWorld.ButtonInviteFriends());
        GameObject addMoreCoin = Img("AddMoreCoin", worldPanel.transform, "add_coin").gameObject;
        panelWorld = worldPanel.AddComponent<PanelWorld>();
        Set(panelWorld, "worldObj", worldObj);
        Set(panelWorld, "bgSound", "bg_world");
        Set(panelWorld, "coinText", worldCoins);
        Set(panelWorld, "buttonAddMoreCoin", addMoreCoin);

        GameObject helpPanel = Obj("HelpPanel", canvas, 0, 0, true);
        PanelHelp panelHelp = null;
        Label("HelpText", helpPanel.transform, "Shoot bubbles to make groups of three or more of one colour and free every duck.");
        Btn("HelpBack", helpPanel.transform, () => panelHelp.OnPhysicBackButtonDown());
        panelHelp = helpPanel.AddComponent<PanelHelp>();

        BuildGameplayPanel(canvas, gameplayObj, cannon);

        Transform uiEffects = Obj("UIEffects", canvas, 0, 0, true).transform;
        UIVisualDictionary uiDict = uiEffects.gameObject.AddComponent<UIVisualDictionary>();
        Effects(uiDict, uiEffects, GameAssets.UIEffectIds);

        BuildPopups(canvas);
        BuildSUGame(canvas, cross.gameObject, loading, crossPromotionUrl);
    }

    static void BuildGameplayPanel(Transform canvas, GameObject gameplayObj, BubbleCannon cannon)
    {
        GameObject panel = Obj("GameplayPanel", canvas, 0, 0, true);
        Transform p = panel.transform;
        PanelGameplay gameplay = null;
        Text shots = Label("Shots", p);
        Text score = Label("Score", p);
        Text ducks = Label("Ducks", p);
        Slider slider = Obj("StarMeter", p, 0, 600, true).AddComponent<Slider>();
        object[] stars = new object[3];
        for (int i = 0; i < 3; i++)
        {
            Image star = Img("Star" + (i + 1), p, "star_off");
            GameObject fx = Obj("Star" + (i + 1) + "Fx", star.transform, 0, 0, true);
            StarVisualEffect starFx = fx.AddComponent<StarVisualEffect>();
            Set(starFx, "animTime", 1f);
            Set(starFx, "particle", fx.AddComponent<ParticleSystem>());
            fx.SetActive(false);
            stars[i] = GameAssets.Make(typeof(PanelGameplay), "StarInformation", "transform", star.transform, "image", star, "starFx", starFx, "sound", "star" + (i + 1));
        }
        Transform duckCounter = Obj("DuckCounter", p, -300, 580, true).transform;
        Btn("Pause", p, () => gameplay.Pause());
        Btn("Swap", p, () => cannon.SwapBubble());
        GameObject bombObj = Obj("Bomb", p, 0, 0, true);
        ButtonBomb bomb = bombObj.AddComponent<ButtonBomb>();
        Set(bomb, "bombText", Label("BombCount", bombObj.transform));
        Btn("UseBomb", bombObj.transform, () => bomb.UseBomb());
        Btn("AddBomb", bombObj.transform, () => bomb.AddBomb());

        gameplay = panel.AddComponent<PanelGameplay>();
        Set(gameplay, "gameplayObj", gameplayObj);
        Set(gameplay, "shotCount", shots);
        Set(gameplay, "score", score);
        Set(gameplay, "duckRemainingText", ducks);
        Set(gameplay, "starSlider", slider);
        Set(gameplay, "star1", stars[0]);
        Set(gameplay, "star2", stars[1]);
        Set(gameplay, "star3", stars[2]);
        Set(gameplay, "star_on", GameAssets.Sprite("star_on"));
        Set(gameplay, "star_off", GameAssets.Sprite("star_off"));
        Set(gameplay, "bgSound", "bg_game");
        Set(gameplay, "enterLevel", "enter_level");
        Set(gameplay, "birdPosition", duckCounter);
    }

    static T Popup<T>(Transform popups, string name, Action<Transform, Func<T>> children) where T : sPopup
    {
        GameObject go = Obj(name, popups, 0, 0, true);
        Background(go.transform);
        T popup = null;
        children?.Invoke(go.transform, () => popup);
        popup = go.AddComponent<T>();
        return popup;
    }

    // A modal panel's full-screen background takes every press, so nothing beneath it reacts.
    static void Background(Transform panel)
    {
        RectTransform background = (RectTransform)Img("Background", panel, null).transform;
        background.anchorMin = Vector2.zero;
        background.anchorMax = Vector2.one;
    }

    static void Animated(sAnimatePopup popup)
    {
        Set(popup, "animator", Anim(popup.gameObject, "popup_show", 0.3f, "popup_hide", 0.3f));
        Set(popup, "key_show", "popup_show");
        Set(popup, "key_hide", "popup_hide");
    }

    static void BuildPopups(Transform canvas)
    {
        Transform popups = Obj("Popups", canvas, 0, 0, true).transform;
        Text prestartLevel = null, prestartCoins = null, iapCoins = null, shopCoins = null, loseTitle = null, loseCoins = null;
        Button aimLine = null, bombButton = null;

        PopupPrestart prestart = Popup<PopupPrestart>(popups, "PrestartPopup", (t, p) =>
        {
            prestartLevel = Label("PrestartLevel", t);
            prestartCoins = Label("PrestartCoins", t);
            Btn("StartGame", t, () => p().StartGame());
            Btn("ReturnWorld", t, () => p().ReturnWorld());
            aimLine = Btn("BuyAimLine", t, () => p().BuyAimLine());
            bombButton = Btn("BuyBomb", t, () => p().BuyBomb());
        });
        Animated(prestart);
        Set(prestart, "levelText", prestartLevel);
        Set(prestart, "coinText", prestartCoins);
        Set(prestart, "buttonSound", "button");
        Set(prestart, "aimLineButton", aimLine);
        Set(prestart, "bombButton", bombButton);

        BuildWinPopup(popups);

        PopupLose lose = Popup<PopupLose>(popups, "LosePopup", (t, p) =>
        {
            loseTitle = Label("LoseTitle", t);
            loseCoins = Label("LoseCoins", t);
            Btn("LoseRestart", t, () => p().Restart());
            Btn("LoseMap", t, () => p().Map());
        });
        Animated(lose);
        Set(lose, "levelTitle", loseTitle);
        Set(lose, "coinText", loseCoins);
        Set(lose, "loseSound", "lose");

        Image pauseSound = null, pauseMusic = null;
        PopupPause pause = Popup<PopupPause>(popups, "PausePopup", (t, p) =>
        {
            Btn("PauseResume", t, () => p().Resume());
            Btn("PauseReplay", t, () => p().Replay());
            Btn("PauseMap", t, () => p().Map());
            pauseSound = Btn("PauseSound", t, () => p().ToggleSound()).GetComponent<Image>();
            pauseMusic = Btn("PauseMusic", t, () => p().ToggleMusic()).GetComponent<Image>();
        });
        Set(pause, "UISoundInfo", Toggle(pauseSound, "sound"));
        Set(pause, "UIMusicInfo", Toggle(pauseMusic, "music"));

        PopupRate rate = Popup<PopupRate>(popups, "RatePopup", (t, p) =>
        {
            Label("RateText", t, "Enjoying the game? Rate it!");
            Btn("RateNow", t, () => p().Rate());
            Btn("RateCancel", t, () => p().Cancel());
        });
        Set(rate, "url_android", "https://example.com/store/witch-bubble-shooter/android");
        Set(rate, "url_ios", "https://example.com/store/witch-bubble-shooter/ios");

        PopupIAP iap = Popup<PopupIAP>(popups, "IAPPopup", (t, p) =>
        {
            iapCoins = Label("IAPCoins", t);
            Btn("Buy40Coins", t, () => p().Buy40Coins());
            Btn("Buy150Coins", t, () => p().Buy150Coins());
            Btn("Buy350Coins", t, () => p().Buy350Coins());
            Btn("Buy900Coins", t, () => p().Buy900Coins());
            Btn("Buy2000Coins", t, () => p().Buy2000Coins());
            Btn("Buy3600Coins", t, () => p().Buy3600Coins());
            Btn("IAPTest", t, () => p().Test());
            Btn("IAPClose", t, () => p().Close());
        });
        Set(iap, "coinText", iapCoins);

        PopupBuyItems shop = Popup<PopupBuyItems>(popups, "ShopPopup", (t, p) =>
        {
            shopCoins = Label("ShopCoins", t);
            Btn("Buy3Bombs", t, () => p().Buy3Bombs());
            Btn("Buy6Bombs", t, () => p().Buy6Bombs());
            Btn("Buy9Bombs", t, () => p().Buy9Bombs());
            Btn("ShopClose", t, () => p().Close());
        });
        Set(shop, "coinText", shopCoins);

        GameObject addCoin = null, ok = null;
        PopupNotEnoughCoins notEnough = Popup<PopupNotEnoughCoins>(popups, "NotEnoughCoinsPopup", (t, p) =>
        {
            Label("NotEnoughText", t, "Not enough coins");
            Btn("MoreCoins", t, () => p().GetMoreCoins());
            addCoin = Img("AddCoinIcon", t, "add_coin").gameObject;
            ok = Btn("NotEnoughOk", t, () => p().Close()).gameObject;
        });
        Set(notEnough, "buttonAddCoin", addCoin);
        Set(notEnough, "buttonOk", ok);

        BuildCoinsPopup(popups);

        GameObject tutorial1 = null;
        PopupTutorial tutorial = Popup<PopupTutorial>(popups, "TutorialPopup", (t, p) =>
        {
            tutorial1 = Obj("Tutorial1", t, 0, 0, true);
            Label("TutorialText", tutorial1.transform, "Hold to aim above the witch, release to shoot.");
            Img("Hand", tutorial1.transform, "hand").gameObject.AddComponent<PingPongScale>();
            tutorial1.SetActive(false);
            Btn("TutorialClose", t, () => p().Close());
        });
        Set(tutorial, "tutorials", new[] { GameAssets.Make(typeof(PopupTutorial), "TutorialInfo", "id", 1, "obj", tutorial1) });
        Set(tutorial, "buttonSound", "button");

        PopupGameResult result = Popup<PopupGameResult>(popups, "GameResultPopup", (t, p) =>
        {
            Btn("ResultNext", t, () => p().NextLevel());
            Btn("ResultRestart", t, () => p().Restart());
        });
        result.winObj = Label("ResultWin", result.transform, "You win").gameObject;
        result.loseObj = Label("ResultLose", result.transform, "You lose").gameObject;

        Popup<PopupTapToSkip>(popups, "TapToSkipPopup", (t, p) => Btn("TapToClose", t, () => p().TapToClose()));
        Popup<PopupLoginFacebook>(popups, "LoginFacebookPopup", (t, p) =>
        {
            Btn("FacebookLogin", t, () => p().Login());
            Btn("FacebookCancel", t, () => p().Cancel());
        });
        Popup<PopupLoginFail>(popups, "LoginFailPopup", (t, p) => Btn("LoginFailClose", t, () => p().Close()));
        Popup<PopupLoginSuccess>(popups, "LoginSuccessPopup", (t, p) => Btn("LoginSuccessClose", t, () => p().Close()));

        Button vungle = null, adColony = null, unityAds = null;
        PopupAds ads = Popup<PopupAds>(popups, "AdsPopup", (t, p) =>
        {
            vungle = Btn("AdsVungle", t, null);
            adColony = Btn("AdsAdColony", t, null);
            unityAds = Btn("AdsUnity", t, null);
            Btn("AdsClose", t, () => p().Close());
        });
        Set(ads, "buttonVungleAds", vungle);
        Set(ads, "buttonAdColonyAds", adColony);
        Set(ads, "buttonUnityAds", unityAds);
    }

    static void BuildWinPopup(Transform popups)
    {
        GameObject message = null, panelObj = null, star1 = null, star2 = null, star3 = null;
        Text title = null, score = null, coins = null;
        Image witch = null;
        PopupWin win = Popup<PopupWin>(popups, "WinPopup", (t, p) =>
        {
            message = Obj("WinMessage", t, 0, 0, true);
            witch = Img("WinWitch", message.transform, "witch");
            panelObj = Obj("WinPanel", t, 0, 0, true);
            title = Label("WinTitle", panelObj.transform);
            score = Label("WinScore", panelObj.transform);
            coins = Label("WinCoins", panelObj.transform);
            star1 = Img("WinStar1", panelObj.transform, "star_on").gameObject;
            star2 = Img("WinStar2", panelObj.transform, "star_on").gameObject;
            star3 = Img("WinStar3", panelObj.transform, "star_on").gameObject;
            Btn("WinNext", panelObj.transform, () => p().NextLevel());
            Btn("WinReplay", panelObj.transform, () => p().Replay());
        });
        Set(win, "messageObj", message);
        Set(win, "panelObj", panelObj);
        Set(win, "levelTitle", title);
        Set(win, "scoreText", score);
        Set(win, "coinText", coins);
        Set(win, "messageObjAnimator", Anim(message, "win_idle", 1f, "win_start", 1.8f, "win_end", 1.1f));
        Set(win, "key_idle", "win_idle");
        Set(win, "key_start", "win_start");
        Set(win, "key_end", "win_end");
        Set(win, "witchImg", witch);
        Set(win, "witchWink", GameAssets.Sprite("witch_wink"));
        Set(win, "witchNormal", GameAssets.Sprite("witch"));
        Set(win, "winSound", "win");
        Set(win, "panelObjAnimator", Anim(panelObj, "panel_appear", 0.4f, "panel_disappear", 0.3f));
        Set(win, "key_appear", "panel_appear");
        Set(win, "key_disappear", "panel_disappear");
        Set(win, "buttonSound", "button");
        Set(win, "star1", star1);
        Set(win, "star2", star2);
        Set(win, "star3", star3);
        Set(win, "starSound1", "star1");
        Set(win, "starSound2", "star2");
        Set(win, "starSound3", "star3");
    }

    static void BuildCoinsPopup(Transform popups)
    {
        Dictionary<string, GameObject> offers = new Dictionary<string, GameObject>();
        RectTransform list = null;
        PopupCoins coins = Popup<PopupCoins>(popups, "FreeCoinsPopup", (t, p) =>
        {
            list = (RectTransform)Obj("Offers", t, 0, 0, true).transform;
            offers["obj_rateApp"] = Btn("RateApp", list, () => p().ButtonRateApp()).gameObject;
            offers["obj_loginFB"] = Btn("LoginFB", list, () => p().ButtonLoginFB()).gameObject;
            offers["obj_installApp"] = Btn("InstallApp", list, () => p().ButtonInstallApp()).gameObject;
            offers["obj_VungleAds"] = Btn("VungleAds", list, () => p().ButtonVungleAds()).gameObject;
            offers["obj_AdColonyAds"] = Btn("AdColonyAds", list, () => p().ButtonAdColonyAds()).gameObject;
            offers["obj_UnityAds"] = Btn("UnityAds", list, () => p().ButtonUnityAds()).gameObject;
            Btn("FreeCoinsClose", t, () => p().Close());
        });
        Set(coins, "root", list);
        Set(coins, "dist", 120f);
        foreach (KeyValuePair<string, GameObject> offer in offers)
            Set(coins, offer.Key, offer.Value);
    }

    static void BuildSUGame(Transform canvas, GameObject crossObj, GameObject loading, string crossPromotionUrl)
    {
        GameObject suGame = Obj("SUGame", null);
        SUAdmob admob = Obj("Admob", suGame.transform).AddComponent<SUAdmob>();
        Set(admob, "AndroidBannerId", "banner-android");
        Set(admob, "AndroidIadsId", "interstitial-android");
        Set(admob, "IOSBannerId", "banner-ios");
        Set(admob, "IOSIadsId", "interstitial-ios");
        GameObject analyticsObj = Obj("Analytics", suGame.transform);
        analyticsObj.AddComponent<GoogleAnalyticsV4>();
        SUAnalytics analytics = analyticsObj.AddComponent<SUAnalytics>();

        // The panel of products, opened by the more-games button or by itself for a returning player.
        GameObject adObj = Obj("CrossPromoPanel", canvas, 0, 0, true);
        Background(adObj.transform);
        CrossPromotionItem Item(string name)
        {
            Image image = Img(name, adObj.transform, null);
            CrossPromotionItem item = image.gameObject.AddComponent<CrossPromotionItem>();
            Set(item, "image", image);
            image.gameObject.AddComponent<Button>().onClick.AddListener(item.OpenProduct);
            return item;
        }
        CrossPromotionItem bigAd = Item("BigAd");
        CrossPromotionItem[] smallAd = new CrossPromotionItem[SmallAdSlots];
        for (int i = 0; i < SmallAdSlots; i++)
            smallAd[i] = Item("SmallAd" + (i + 1));
        SUCrossPromotion crossPromotion = Obj("CrossPromotion", suGame.transform).AddComponent<SUCrossPromotion>();
        Btn("CrossClose", adObj.transform, crossPromotion.Close);
        adObj.SetActive(false);
        GameObject moreGames = Btn("MoreGames", crossObj.transform, crossPromotion.ShowPopup).gameObject;
        Set(crossPromotion, "bigAd", bigAd);
        Set(crossPromotion, "smallAd", smallAd);
        Set(crossPromotion, "config", new SUCrossPromotion.Configuration());
        Set(crossPromotion, "adObj", adObj);
        Set(crossPromotion, "moreGameButton", moreGames);
        Set(crossPromotion, "crossObj", crossObj);
        Set(crossPromotion, "loadingObj", loading);
        Set(crossPromotion, "waitingTime", 1f);
        Set(crossPromotion, "crossPromotionURL", crossPromotionUrl);

        Set(suGame.AddComponent<SUGame>(), "units", new BaseSUUnit[] { admob, analytics, crossPromotion });
    }
}
