// Builders of the splash, transition and menu scenes: the objects those scene files hold for the
// scripts, with their inspector fields and buttons wired.
using UnityEngine;
using static Build;

static class MenuScenes
{
    /// <summary>
    /// Builds the splash scene and wires its parts to the AppController. Each splash image has a
    /// height of 200; the widths 356 and 333 give aspect ratios of about 1.78 and 1.67.
    /// </summary>
    public static void BuildSplash()
    {
        AppController app = Add<AppController>("AppController");
        Audio();
        SplashSceneController splash = Add<SplashSceneController>("SplashSceneController");
        splash.LoadingText = Sprite("LoadingText", null, 120, 20);
        splash.SplashImageIphone = Sprite("SplashImageIphone", null, 356, 200).gameObject;
        splash.SplashImageAndroid800 = Obj("SplashImageAndroid800", null, false);
        // Obj returns a bare GameObject, so the sprite component is added here and sized directly.
        // The iPhone image instead comes from Sprite, and only its GameObject is stored.
        splash.SplashImageAndroid800.AddComponent<PackedSprite>().SetSize(333, 200);
        splash.SplashImageAndroid854 = Obj("SplashImageAndroid854", null, false);
        splash.SplashImageAndroid854.AddComponent<PackedSprite>().SetSize(356, 200);
        // The AppController reaches the splash controller only through this reference.
        app.SplashController = splash;
        GUITexture logo = Add<GUITexture>("SplashLogo");
        // Places the logo 10 pixels in from the screen origin at 50 by 50. The
        // ResolutionIndipendentScale component added next is what adjusts that inset to other
        // screen sizes.
        logo.pixelInset = new Rect(10, 10, 50, 50);
        logo.gameObject.AddComponent<ResolutionIndipendentScale>();
    }

    /// <summary>
    /// Builds the transition scene, which has no AppController or audio. Unlike the splash scene,
    /// its SplashImageIphone field keeps the sprite itself rather than its GameObject.
    /// </summary>
    public static void BuildTransition()
    {
        TransitionSceneController transition = Add<TransitionSceneController>("TransitionSceneController");
        transition.LoadingText = Sprite("LoadingText", null, 120, 20);
        transition.SplashImageIphone = Sprite("SplashImageIphone", null, 356, 200);
    }

    /// <summary>
    /// Creates every controller first, so that the cross references assigned further down already
    /// exist. The method then builds the moving scene items, the main menu, the message box,
    /// settings, help and stats, wiring each controller's fields and button handlers.
    /// </summary>
    public static void BuildMenu()
    {
        AudioController audio = Audio();
        MenuSceneController scene = Add<MenuSceneController>("MenuSceneController");
        MenuController menu = Add<MenuController>("MenuController");
        SettingsController settings = Add<SettingsController>("SettingsController");
        HelpController help = Add<HelpController>("HelpController");
        GameStatsController stats = Add<GameStatsController>("GameStatsController");
        MessageBoxController messageBox = Add<MessageBoxController>("MessageBoxController");

        // The scene items that the iTween events move between the start, main menu and sub menu places.
        GameObject items = Obj("SceneItems");
        // Starts at the same point that MoveToStartPosition returns to, so MoveToMainMenu raises
        // the items from 10 units below the origin up to the origin.
        items.transform.position = new Vector3(0, -10, 0);
        AddMove(items, "MoveToMainMenu", Vector3.zero);
        AddMove(items, "MoveToSubMenu", new Vector3(-12, 0, 0));
        AddMove(items, "MoveToStartPosition", new Vector3(0, -10, 0));
        // The background and the three fern sprites are children of SceneItems, so the tweens move
        // them together.
        PackedSprite background = Sprite("SceneBackground", items, 30, 20);
        SimpleSprite fernRight = Add<SimpleSprite>("FernSpriteAnimatedRight", items);
        SimpleSprite fernLeft = Add<SimpleSprite>("FernSpriteAnimatedLeft", items);
        fernRight.SetSize(10, 12);
        fernLeft.SetSize(10, 12);
        Anim(fernRight.gameObject, "FernAnimation:2");
        Anim(fernLeft.gameObject, "FernAnimation:2");
        SimpleSprite smallFern = Add<SimpleSprite>("SmallFernSprite", items);
        smallFern.SetSize(30, 10);
        // The two resizers are not parented to SceneItems. The background resizer targets iPad,
        // and the fern resizer targets AndroidPhone and covers only the two animated ferns, not
        // the small one.
        SpriteResizer backgroundResizer = Add<SpriteResizer>("BackgroundResizer");
        backgroundResizer.TargetDevice = DeviceType.iPad;
        backgroundResizer.Sprites = new SpriteRoot[] { background };
        SpriteResizer fernResizer = Add<SpriteResizer>("FernResizer");
        fernResizer.TargetDevice = DeviceType.AndroidPhone;
        fernResizer.Sprites = new SpriteRoot[] { fernRight, fernLeft };

        scene.LoadingText = Text("MenuLoadingText", null, "Loading...").gameObject;
        scene.SceneItems = items;
        scene.FernSpriteAnimatedRight = fernRight;
        scene.FernSpriteAnimatedLeft = fernLeft;
        scene.SceneBackground = background;
        scene._settingsController = settings;
        scene._helpController = help;
        scene._gameStatsController = stats;
        scene._menuController = menu;
        scene.AudioController = audio;

        menu.MainMenu = Obj("MainMenu", null, false);
        menu.SceneBackground = background;
        menu.SmallFernSprite = smallFern;
        menu.PlayButton = Button("PlayButton", menu.MainMenu, menu, "PlayMenuItemSelected");
        menu.SettingsButton = Button("SettingsButton", menu.MainMenu, menu, "SettingsMenuItemSelected");
        menu.HelpButton = Button("HelpButton", menu.MainMenu, menu, "HelpMenuItemSelected");
        menu.StatsButton = Button("StatsButton", menu.MainMenu, menu, "StatsMenuItemSelected");
        // The scene controller and the menu controller hold the same four button objects, so a
        // change to one button is seen by both.
        scene.PlayButton = menu.PlayButton;
        scene.SettingsButton = menu.SettingsButton;
        scene.HelpButton = menu.HelpButton;
        scene.StatsButton = menu.StatsButton;
        menu._audioController = audio;
        // The menu's reset-game prompt goes through this shared message box controller.
        menu._resetGameMessageBoxController = messageBox;

        messageBox.MessageBox = Obj("MessageBox");
        messageBox.TitleText = Text("MessageTitle", messageBox.MessageBox);
        messageBox.MessageText = Text("MessageText", messageBox.MessageBox);
        // The OK button is not kept in a field. Its only link is the OkButtonSelected handler on
        // the message box controller.
        Button("MessageBoxOkButton", messageBox.MessageBox, messageBox, "OkButtonSelected");
        messageBox._audioController = audio;

        settings._audioController = audio;
        settings.SettingsMenu = Obj("SettingsMenu");
        settings.MusicVolumeSlider = Control<UISlider>("MusicVolumeSlider", settings.SettingsMenu, settings, "MusicVolumeChanged");
        settings.SFXVolumeSlider = Control<UISlider>("SFXVolumeSlider", settings.SettingsMenu, settings, "SFXVolumeChanged");
        settings.SensitivitySlider = Control<UISlider>("SensitivitySlider", settings.SettingsMenu, settings, "SensitivityChanged");
        // Only the reset control is a UIActionBtn from Control; the close control is built with
        // Button and the extra true argument.
        settings.ResetButton = Control<UIActionBtn>("ResetButton", settings.SettingsMenu, settings, "ResetGameButtonSelected");
        settings.CloseButton = Button("SettingsCloseButton", settings.SettingsMenu, settings, "CloseButtonSelected", true);
        // The reset confirmation is a top-level object, not a child of SettingsMenu. Its approve
        // and cancel buttons call back into the settings controller.
        settings.ResetAlert = Obj("ResetAlert", null, false);
        Text("ResetAlertText", settings.ResetAlert, "Reset the game?");
        Button("ResetApproveButton", settings.ResetAlert, settings, "ResetApproved");
        Button("ResetCancelButton", settings.ResetAlert, settings, "ResetCancelled");

        help._audioController = audio;
        help.HelpPages = Obj("HelpPages", null, false);
        help.HelpManager = help.HelpPages.AddComponent<UIPanelManager>();
        help.HelpTitle = Text("HelpTitle", help.HelpPages, "Help").gameObject;
        help.HelpPage1 = Page("HelpPage1", help.HelpPages, "Move with the dpad, swipe to look around.");
        help.HelpPage2 = Page("HelpPage2", help.HelpPages, "Tap rocks and herbs to pick them up.");
        help.HelpPage3 = Page("HelpPage3", help.HelpPages, "Hunt dinosaurs for their bones.");
        // The order of this array sets the page order, 1 to 3. GetComponent works here because
        // Page added a UIPanel to each page object.
        help.HelpManager.panels = new[] { help.HelpPage1.GetComponent<UIPanel>(), help.HelpPage2.GetComponent<UIPanel>(), help.HelpPage3.GetComponent<UIPanel>() };
        help.NextButton = Button("HelpNextButton", help.HelpPages, help, "NextButtonSelected", true);
        help.PrevButton = Button("HelpPrevButton", help.HelpPages, help, "PreviousButtonSelected", true);
        help.CloseButton = Button("HelpCloseButton", help.HelpPages, help, "CloseButtonSelected", true);
        UIBtnWWW webLink = Add<UIBtnWWW>("HelpWebLinkButton", help.HelpPages);
        webLink.URL = "http://localhost/dinosaur-hunt/help";
        // The web link button waits 0.2 seconds before acting.
        webLink.delay = 0.2f;

        stats._audioController = audio;
        stats.GameStatsScreen = Obj("GameStatsScreen", null, false);
        // Unlike the other controllers' close buttons, the stats controller keeps the button's
        // GameObject rather than the button.
        stats.CloseButton = Button("StatsCloseButton", stats.GameStatsScreen, stats, "CloseButtonSelected", true).gameObject;
        stats.RatingsProgressBar = Add<UIProgressBar>("RatingsProgressBar", stats.GameStatsScreen);
        stats.LevelsProgressBar = Add<UIProgressBar>("LevelsProgressBar", stats.GameStatsScreen);
        stats.KillsValue = Text("KillsValue", stats.GameStatsScreen);
        stats.AccuracyValue = Text("AccuracyValue", stats.GameStatsScreen);
        stats.StealthValue = Text("StealthValue", stats.GameStatsScreen);
        stats.TimeValue = Text("TimeValue", stats.GameStatsScreen);
        stats.PointsValue = Text("PointsValue", stats.GameStatsScreen);
    }

    /// <summary>
    /// Adds a UIPanel object under the parent, with a text child named after the page; for example,
    /// "HelpPage1" gets the child "HelpPage1Text". It returns the panel's GameObject.
    /// </summary>
    static GameObject Page(string name, GameObject parent, string text)
    {
        GameObject page = Add<UIPanel>(name, parent).gameObject;
        Text(name + "Text", page, text);
        return page;
    }

    /// <summary>
    /// Each call adds a separate iTweenEvent, so one object can carry several named tweens. Here
    /// every tween moves to its position over 1.5 seconds.
    /// </summary>
    static void AddMove(GameObject target, string name, Vector3 position)
    {
        iTweenEvent e = target.AddComponent<iTweenEvent>();
        e.tweenName = name;
        e.values = iTween.Hash("position", position, "time", 1.5f);
    }
}
