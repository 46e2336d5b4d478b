// Lays the game's scene out in code, as the Unity editor would have: the objects, components,
// prefabs and inspector fields that the scripts use. Art is blank placeholders; prefabs are kept
// under an inactive parent.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Games.UI;
using Kino;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneBuilder
{
    static GameObject prefabs;

    /// <summary>Builds the scene and wakes it (Engine.Load); Start runs on the first frame.</summary>
    public static void Build()
    {
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        Camera camera = Add<Camera>("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.pixelWidth = 1080;
        camera.pixelHeight = 1920;
        camera.orthographicSize = 5;
        AnalogGlitch glitch = camera.gameObject.AddComponent<AnalogGlitch>();
        glitch.enabled = false;
        RuntimeData runtimeData = ScriptableObject.CreateInstance<RuntimeData>();

        GameManager gameManager = Add<GameManager>("GameManager");
        gameManager.runtimeEnvironment = new GameObject("RuntimeEnvironment");
        gameManager.TapToStartImg = new GameObject("TapToStart");
        gameManager.TapToStartImg.SetActive(false);
        gameManager.ThunderEffect = Go("ThunderEffect", prefabs);
        gameManager.ThunderEffect.SetActive(false);

        GameObject player = Go("Player", prefabs);
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.CollectedCoin = new[] { "Circule", "Hexagone", "Rectangle", "Triangle" }.Select(shape => Go(shape + "CoinEffect", prefabs)).ToArray();
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Shake>().enabled = false;
        gameManager.player = player;

        ObstracleController obstracles = Add<ObstracleController>("ObstracleController");
        obstracles.Obstracles = new[] { "Pillar", "PillarUp", "Thunder1", "Thunder2", "Box2", "Box3", "Box4", "Box5" }.Select(Obstracle).ToArray();
        obstracles.obstraclesList = new List<GameObject>();
        obstracles.TNT1 = new Sprite { name = "TNT1" };
        obstracles.TNT2 = new Sprite { name = "TNT2" };
        obstracles.Pillar = new Sprite { name = "Pillar" };
        obstracles.playerImg = new Sprite { name = "Player" };
        obstracles.PlayerSadImg = new Sprite { name = "PlayerSad" };
        Add<CoinGenereter>("CoinGenereter").coins = new[] { "Circule_Coin", "Hexagone_Coin", "Rectangle_Coin", "Triangle_Coin" }.Select(tag => Movable(tag.Replace("_Coin", "Coin"), tag)).ToArray();

        SetScreenColider borders = Add<SetScreenColider>("ScreenBorders");
        borders.inplayCamera = camera;
        borders.Borders = new[] { Touchable("TopBorder", null, "Finish"), Touchable("BottomBorder", null, "Finish") };

        Add<BackgroundController>("BackgroundController");
        VisualEffects visualEffects = Add<VisualEffects>("VisualEffects");
        visualEffects.whiteLayer = Add<Image>("WhiteLayer");
        visualEffects.analogGlitch = glitch;
        Add<ScoreManager>("ScoreManager").runtimeData = runtimeData;

        UIDisplayScoreManager display = Add<UIDisplayScoreManager>("UIDisplayScoreManager");
        display.PauseBtn = Add<Image>("PauseButton");
        display.PauseBtn.gameObject.AddComponent<Button>();
        display.PowerButtonImg = Add<Image>("PowerButton");
        display.PowerButtonImg.gameObject.AddComponent<Button>();
        display.ShopCharacterViewPort = Go("ShopCharacterViewPort", null).transform;
        display.inPlayScoreText = Add<Text>("ScoreText");
        display.inPlayCoinText = Add<Text>("CoinText");
        display.inPlayPowerText = Add<Text>("PowerText");
        display.menuCoinText = Add<Text>("MenuCoinText");
        display.shopCoinText = Add<Text>("ShopCoinText");
        display.shopPowerText = Add<Text>("ShopPowerText");

        SoundManager sound = Add<SoundManager>("SoundManager");
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.jumpClip = new AudioClip { name = "jump" };
        sound.gameOverClip = new AudioClip { name = "gameover" };
        sound.pillarLightClip = new AudioClip { name = "pillarlight" };
        sound.boomClip = new AudioClip { name = "boom" };
        sound.electricClip = new AudioClip { name = "electric" };
        sound.buttonClip = new AudioClip { name = "button" };
        sound.popUpClip = new AudioClip { name = "popup" };
        sound.soundButton = Add<Image>("SoundButton");
        sound.soundOnImg = new Sprite { name = "SoundOn" };
        sound.soundOffImg = new Sprite { name = "SoundOff" };

        Add<AdManager>("AdManager");
        Add<LeaderBoardManager>("LeaderBoardManager");
        Add<InAppPurchasedManager>("InAppPurchasedManager");
        // Made before the screens, so that its Start (gameStart, main menu) runs before theirs.
        ViewController viewController = Add<ViewController>("ViewController");

        ScreenMainMenu menu = Ui<ScreenMainMenu>("MainMenu");
        menu.runtimeData = runtimeData;
        menu.currentHightScore = display.menuBestScoreText = Add<Text>("BestScoreText", menu.gameObject);
        GameObject logo = Go("Logo", menu.gameObject);
        logo.AddComponent<Shake>().enabled = false;
        menu.logo = logo.AddComponent<LogoShakeEffect>();
        menu.handImg = Go("Hand", menu.gameObject);
        menu.handImg.SetActive(false);
        menu.helpHandAnim = menu.handImg.AddComponent<Animator>();
        menu.analogGlitch = glitch;
        menu.HelpViewPort = Go("HelpViewPort", menu.gameObject).transform;
        menu.ShopCharacterViewPort = display.ShopCharacterViewPort;
        menu.ShopPowerViewPort = Go("ShopPowerViewPort", menu.gameObject).transform;
        menu.ShopCoinViewPort = Go("ShopCoinViewPort", menu.gameObject).transform;
        Animator buttons = Add<Animator>("MenuButtons", menu.gameObject);
        buttons.enabled = false;
        typeof(ScreenMainMenu).GetField("buttonsanim", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(menu, buttons);
        menu.OnShowEnded.AddListener(menu.showEnded);
        menu.OnHideEnded.AddListener(menu.HideEnded);

        PopupHealth shop = Ui<PopupHealth>("ShopPopup");
        shop.mainMenu = menu;
        shop.OnShowEnded.AddListener(shop.ShowEndedShop);
        shop.OnHideEnded.AddListener(shop.HideEnded);
        menu.ShopPopup = shop;
        PopupHealth help = Ui<PopupHealth>("HelpPopup");
        help.mainMenu = menu;
        help.OnHideEnded.AddListener(help.HideEnded);
        menu.HelpPopUp = help;

        ScreenGameplay gameplay = Ui<ScreenGameplay>("Gameplay");
        gameplay.OnShowEnded.AddListener(gameplay.ShowEnded);
        gameplay.OnHideEnded.AddListener(gameplay.HideEnded);
        gameplay.PausePopup = Ui<PopupHealth>("PausePopup");
        gameplay.PausePopup.OnHideEnded.AddListener(gameplay.PausePopup.HideEnded);
        gameplay.GameOverPopup = Ui<PopupHealth>("GameOverPopup");
        gameplay.GameOverPopup.OnShowEnded.AddListener(gameplay.GameOverPopup.ConformShowEnded);
        gameplay.GameOverPopup.OnHideEnded.AddListener(gameplay.GameOverPopup.GameOverConformationPopUpHideEnded);
        gameManager.screenGameplay = gameplay;
        gameManager.mainMenuScreen = menu;

        ScreenGameOver gameOver = Ui<ScreenGameOver>("GameOver");
        gameOver.OnShowEnded.AddListener(gameOver.showEnded);

        PopupPrompt prompt = Ui<PopupPrompt>("PromptPopup");
        prompt.title = Add<Text>("Title", prompt.gameObject);
        prompt.description = Add<Text>("Description", prompt.gameObject);

        viewController.screens = new Screen[] { menu, gameplay, gameOver };
        viewController.popup = prompt;
        Engine.Load();
    }

    static GameObject Go(string name, GameObject parent)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Go(name, parent).AddComponent<T>();
    }

    /// <summary>An object that the player can touch: a collider, an animator (off) and a sprite.</summary>
    static GameObject Touchable(string name, GameObject parent, string tag)
    {
        GameObject gameObject = Go(name, parent);
        gameObject.tag = tag;
        gameObject.AddComponent<Collider2D>();
        gameObject.AddComponent<Animator>().enabled = false;
        gameObject.AddComponent<SpriteRenderer>();
        return gameObject;
    }

    static GameObject Movable(string name, string tag)
    {
        GameObject gameObject = Touchable(name, prefabs, tag);
        gameObject.AddComponent<ObstracleMove>();
        return gameObject;
    }

    /// <summary>Box obstacles are a parent whose TNT-1 and TNT-2 children are the boxes touched.</summary>
    static GameObject Obstracle(string name)
    {
        if (!name.StartsWith("Box"))
        {
            return Movable(name, name.StartsWith("Pillar") ? "Pillar" : "Thunder");
        }
        GameObject box = Go(name, prefabs);
        box.AddComponent<ObstracleMove>();
        Touchable("TNT-1", box, "ObstracleBox").transform.localPosition = new Vector3(-0.5f, 0, 0);
        Touchable("TNT-2", box, "ObstracleBox").transform.localPosition = new Vector3(0.5f, 0, 0);
        return box;
    }

    /// <summary>A screen or popup: a Canvas (off), a first child with a CanvasGroup, its own FadeIn
    /// and FadeOut, and the events its ends raise.</summary>
    static T Ui<T>(string name) where T : BaseUI, new()
    {
        T ui = Add<T>(name);
        ui.gameObject.AddComponent<Canvas>().enabled = false;
        Add<CanvasGroup>("Content", ui.gameObject);
        ui.animationController = new UIAnimationController();
        ui.animationController.showAnimations.Add(new UIAnimationController.ShowAnimationStruct { animationName = ShowAnimationName.FadeIn, animation = ScriptableObject.CreateInstance<FadeIn>() });
        ui.animationController.hideAnimations.Add(new UIAnimationController.HideAnimationStruct { animationName = HideAnimationName.FadeOut, animation = ScriptableObject.CreateInstance<FadeOut>() });
        ui.OnShowEnded = new UnityEvent();
        ui.OnHideEnded = new UnityEvent();
        return ui;
    }
}
