// The start: the host's part of the game. It registers the three scenes, loads 0_MainMenu, runs
// the player loop and takes typed commands, one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

string[] shown = { "MenuPanel", "Levels", "Dialog", "loadingMenu", "PausePopup", "FailPopup", "WinPopup", "LastWinPopup",
    "TimeOverPopup", "NoAdNotice", "HUD", "Timer", "Coins", "Bullets", "Targets", "Duck", "Sparrow", "Seagull",
    "Pigeon", "Eagle", "Owl", "Crow" };

Scenes.Register();
Engine.Load("0_MainMenu");
Engine.Step();
Console.WriteLine(Status());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
    try {
        int loads = Engine.loads;
        string extra = Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        // A new scene runs its first frame before the player sees it.
        if (Engine.loads != loads)
            Engine.Step();
        Console.WriteLine(Status() + extra);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException) {
        Console.WriteLine($"not a command: {line} ({e.Message})");
    }
}

// The scene, what is active of its popups, panels and HUD, and the values that the scripts keep.
string Status() {
    var active = shown.Select(GameObject.Find).Where(g => g)
        .Select(g => g.GetComponent<tk2dTextMesh>() is tk2dTextMesh t ? $"{g.name}={t.text}" : g.name);
    return $"[{Engine.scene}] {string.Join(" ", active)} | timeScale={Time.timeScale} audioPause={AudioListener.pause}"
        + $" | Level={PlayerPrefs.GetInt("Level")} levelConditions={PlayerPrefs.GetInt("levelConditions")}";
}

static T Active<T>(string name) where T : Component {
    return GameObject.Find(name)?.GetComponent<T>() ?? throw new InvalidOperationException($"no active {typeof(T).Name} named {name}");
}

static string Run(string[] w) {
    switch (w.FirstOrDefault()) {
        case "tap":
            Active<tk2dButton>(w[1]).Tap();
            Engine.Step();
            return "";
        case "escape":
            Input.keys.Add(KeyCode.Escape);
            Engine.Step();
            Input.keys.Remove(KeyCode.Escape);
            return "";
        case "wait":
            Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
            return "";
        case "shoot":
            // The kit's gun and the engine's physics: a bullet shot from the origin hits the target.
            int damage = int.Parse(w[2]);
            var hiter = Active<AS_BulletHiter>(w[1]);
            var bullet = new GameObject("Bullet").AddComponent<AS_Bullet>();
            bullet.Damage = damage;
            hiter.OnHit(new RaycastHit { point = hiter.transform.position }, bullet);
            return $" | {w[1]} HP={hiter.GetComponent<DamageManager>().HP}";
        case "mud":
            // Physics steps with the player in a trigger tagged Mud; none run while time is frozen.
            int steps = int.Parse(w[1]);
            var mud = Active<Collider>("Mud");
            var player = Active<MudScript>("Player");
            for (int i = 0; i < steps; i++) {
                if (Time.timeScale > 0)
                    player.gameObject.SendMessage("OnTriggerStay", mud);
                Engine.Step();
            }
            return $" | mud={player.filling.fillAmount}";
    }
    throw new InvalidOperationException("the commands are tap, escape, wait, shoot and mud");
}
