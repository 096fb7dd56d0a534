/*
 * Builds each scene of the game in code and registers it with the engine in build order, so
 * Application.LoadLevel by index and loadedLevel see the scenes as 0, 1 and 2. Small helpers
 * create named objects under an optional parent with a starting active flag. They also wire
 * buttons to a target object by message name and an optional argument. Each scene then hands the
 * objects its script reads to that script's fields. Objects the scripts show later start inactive,
 * and GamePlay looks up some HUD objects by name right after making them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The three scenes, built in code as the scene files would hold them: only the objects, names
/// and inspector values that the scripts look up, index or send to. Textures are blank.
/// </summary>
public static class Scenes {
    public static void Register() {
        Engine.AddScene("0_MainMenu", MainMenu);
        // LevelPanel returns the panel, which a method group cannot do as an Action, so the lambda
        // drops the result.
        Engine.AddScene("1_Selection", () => LevelPanel());
        Engine.AddScene("2_GamePlay", GamePlay);
    }

    /// <summary>
    /// A null parent leaves the object at the root; an inactive parent hides all its children,
    /// whatever their own flag.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true) {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// The button only stores its target, message name and argument; the argument stays null except
    /// on the level buttons, which carry their number.
    /// </summary>
    static GameObject Button(string name, GameObject parent, GameObject target, string message, object value = null, bool active = true) {
        var g = Make(name, parent, active);
        var button = g.AddComponent<tk2dButton>();
        button.targetObject = target;
        button.messageName = message;
        button.value = value;
        return g;
    }

    static tk2dTextMesh Text(string name, GameObject parent = null, bool active = true) {
        return Make(name, parent, active).AddComponent<tk2dTextMesh>();
    }

    /// <summary>Each level button holds its lock and its outline; level 1 is outlined.</summary>
    public static GameObject LevelPanel() {
        var panel = Make("Levels");
        var levels = panel.AddComponent<LevelsScript>();
        // Sixteen inactive buttons, all sending btnLevel to the panel itself with their number 1
        // to 16 as argument, so levelActive[i] carries the number i + 1.
        levels.levelActive = Enumerable.Range(1, 16).Select(i => Button("Level" + i, panel, panel, "btnLevel", i, false)).ToArray();
        // Locks and outlines are children of their button, so they show only while it does; only
        // Outline1 starts active.
        levels.locks = levels.levelActive.Select((b, i) => Make("Lock" + (i + 1), b)).ToArray();
        levels.outlines = levels.levelActive.Select((b, i) => Make("Outline" + (i + 1), b, i == 0)).ToArray();
        Button("Play", panel, panel, "btnPlay");
        Button("Back", panel, panel, "btnMenu");
        // The loading overlay starts hidden, and its filling child carries the clipped sprite.
        levels.loadingMenu = Make("loadingMenu", panel, false);
        levels.filling = Make("filling", levels.loadingMenu);
        levels.filling.AddComponent<tk2dClippedSprite>();
        return panel;
    }

    public static void MainMenu() {
        var menu = Make("MainMenu");
        var script = menu.AddComponent<MainMenuScript>();
        var panel = Make("MenuPanel");
        Button("Play", panel, menu, "btnPlay");
        Button("Rate", panel, menu, "btnRate");
        Button("Exit", panel, menu, "btnExit");
        // The level panel is a second root object, hidden at first; selection lists the menu panel
        // first and the level panel second.
        var levels = LevelPanel();
        levels.SetActive(false);
        script.selection = new[] { panel, levels };
        // The exit dialog is a hidden root object whose Yes and No buttons send to the main menu
        // object, like Play, Rate and Exit.
        script.Dialog = Make("Dialog", null, false);
        Button("Yes", script.Dialog, menu, "btnYes");
        Button("No", script.Dialog, menu, "btnNo");
    }

    static GameObject Popup(string name, GameObject game, params string[] buttons) {
        var popup = Make(name, null, false);
        // The strings alternate button name and message, so they must come in pairs; an odd count
        // would index past the end.
        for (int i = 0; i < buttons.Length; i += 2)
            Button(buttons[i], popup, game, buttons[i + 1]);
        return popup;
    }

    public static void GamePlay() {
        var game = Make("GamePlay");
        var script = game.AddComponent<GamePlayScript>();
        // The order here fixes each popup's index in popups: pause 0, fail 1, win 2, last win 3,
        // time over 4.
        script.popups = new[] {
            Popup("PausePopup", game, "Resume", "btnResume", "Replay", "btnReplay", "Menu", "btnMenu"),
            Popup("FailPopup", game, "WatchAd", "ShowRewardedAd", "Replay", "btnReplay", "Menu", "btnMenu"),
            Popup("WinPopup", game, "Next", "btnNextLevel", "Selection", "btnSelection", "Menu", "btnMenu"),
            Popup("LastWinPopup", game, "Selection", "btnSelection", "Menu", "btnMenu"),
            Popup("TimeOverPopup", game, "WatchAd", "ShowRewardedAd", "Replay", "btnReplay", "Menu", "btnMenu"),
        };
        script.popup = Make("NoAdNotice", null, false);
        // Four blank textures: guns 1 to 3 take crosshair0 to crosshair2 as default, and only gun
        // 3 also gets crosshair3 as its scope crosshair.
        script.crosshair = Enumerable.Range(0, 4).Select(i => new Texture { name = "crosshair" + i }).ToArray();
        script.guns = Enumerable.Range(0, 3).Select(i => Make("Gun" + (i + 1))).ToArray();
        for (int i = 0; i < 3; i++)
            script.guns[i].AddComponent<SniperScript>().DefaultCrosshair = script.crosshair[i];
        script.guns[2].GetComponent<SniperScript>().SniperCrosshair = script.crosshair[3];
        script.convas = Make("HUD", null, false);
        var bullet_text = Text("Bullets", script.convas, false);
        var target_text = Text("Targets", script.convas, false);
        script.texts = new[] { bullet_text.gameObject, target_text.gameObject };
        // The names follow the order of the PointsScript fields wired below: birds[0] is the duck
        // counter and birds[6] the crow counter.
        var birds = new[] { "Duck", "Sparrow", "Seagull", "Pigeon", "Eagle", "Owl", "Crow" }.Select(n => Text(n, script.convas, false)).ToArray();
        script.count_birds = birds.Select(t => t.gameObject).ToArray();
        var coins = Text("Coins");
        // Timer sits under TimerBg, so it is found by name and moves with it.
        Text("Timer", Make("TimerBg"));
        Button("Pause", null, game, "btnPause");
        // The HUD waits above the screen, at y = 4.
        foreach (var name in new[] { "Coins", "TimerBg", "Pause" })
            GameObject.Find(name).transform.position = new Vector3(0, 4, 0);

        script.player = Make("Player");
        script.player.AddComponent<vp_SimpleHUD>();
        script.player.AddComponent<vp_PlayerInventory>();
        var points = script.player.AddComponent<PointsScript>();
        points.coin_text = coins;
        points.bullet_text = bullet_text;
        points.target_text = target_text;
        points.duck_text = birds[0];
        points.sparrow_text = birds[1];
        points.seagull_text = birds[2];
        points.pigeon_text = birds[3];
        points.eagle_text = birds[4];
        points.owl_text = birds[5];
        points.crow_text = birds[6];
        // MudScript gets the bar image to fill, and the tagged Mud object's collider is what the
        // tests pass to OnTriggerStay.
        script.player.AddComponent<MudScript>().filling = Make("MudBar").AddComponent<Image>();
        var mud = Make("Mud");
        mud.tag = "Mud";
        mud.AddComponent<Collider>();

        var target = Make("Target");
        // The target stands 50 units ahead, tilted 10 degrees about x; with DamageMult 0.5 the
        // tests expect a 25-damage bullet to take 12 HP.
        target.transform.position = new Vector3(0, 0, 50);
        target.transform.eulerAngles = new Vector3(10, 0, 0);
        target.AddComponent<CapsuleCollider>();
        target.AddComponent<MoveTarget>();
        target.AddComponent<Hit_Body>().DamageMult = 0.5f;
        target.AddComponent<DamageManager>();
    }
}
