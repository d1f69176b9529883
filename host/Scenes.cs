// The host's MenuScene and MainScene, built in code as the scene files would: the objects,
// components, prefabs and field values that the scripts' fields and look-ups need. No art, no sound.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both builders are registered with SceneManager by the host and run only when a pending load is
/// carried out, after the old scene's objects are removed. They only create objects and set fields.
/// Buttons are matched by name by the host's click command among active objects, so a repeated name
/// such as Back reaches the right button only while the other panels holding that name are
/// inactive.
/// </summary>
public static class Scenes
{
    public static void MenuScene()
    {
        Camera(Obj("Main Camera", null, 0, 0, "MainCamera"));
        var logic = Obj("MenuLogic").AddComponent<MenuSceneLogic>();
        // Templates live under this inactive parent, so the look-ups and the physics step (which
        // keep only objects active in hierarchy) pass them by. A clone made with Instantiate and
        // no parent copies its own activeSelf of true and is live at once.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);

        logic.startPanel = Obj("StartPanel");
        Button(logic.startPanel, "Start", logic.OnStartGame);
        Button(logic.startPanel, "Scores", logic.OnScoresButtonClick);
        Button(logic.startPanel, "Credits", logic.OnCreditsButtonClick);
        logic.quitButton = Button(logic.startPanel, "Quit", logic.OnQuit).gameObject;

        logic.scoresPanel = Obj("ScoresPanel");
        GameObject list = Obj("ScoresList", logic.scoresPanel);
        // The same object carries the logic and the Text it writes, which the tests read as
        // ScoresList.
        list.AddComponent<ScoresPanelLogic>().scoresText = list.AddComponent<Text>();
        var table = Obj("ScoresGrid", logic.scoresPanel).AddComponent<ScoresTable>();
        table.prefab = Obj("Cell", prefabs);
        table.prefab.AddComponent<Text>();
        table.noScore = Obj("NoScore", logic.scoresPanel);
        // The tests compare against this exact placeholder when no score is stored.
        table.noScore.AddComponent<Text>().text = "No scores, yet.";
        table.headers = Obj("Headers", logic.scoresPanel);
        Button(logic.scoresPanel, "Back", logic.BackToMenu);

        logic.creditsPanel = Obj("CreditsPanel");
        Button(logic.creditsPanel, "Back", logic.BackToMenu);

        logic.beforeStartPanel = Obj("BeforeStartPanel");
        Button(logic.beforeStartPanel, "Next", logic.OnOverlayDismissed);

        GameObject panel2 = logic.beforeStartPanel2 = Obj("BeforeStartPanel2");
        var tutorial = panel2.AddComponent<Panel2Controller>();
        tutorial.txt = Obj("TutorialText", panel2).AddComponent<Text>();
        // The dot's radius 1 and the player's radius 1 meet when the centres are under 2 apart, so
        // the player must pass x = 13 to reach it.
        tutorial.dot = Obj("Dot", panel2, 15, 0, "Dot");
        tutorial.dot.AddComponent<CircleCollider2D>().radius = 1;
        // A clone made with Instantiate(original) has no parent, so it keeps the local (30, 15) as
        // its world position; the tutorial's mouse 780 420 aims at that point.
        tutorial.enemyPrefab = Enemy(prefabs, 30, 15);
        Player(panel2, Bullet(prefabs));
        Button(panel2, "Play", logic.OnOverlayDismissed2);
    }

    public static void MainScene()
    {
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        GameObject enemy = Enemy(prefabs, 0, 0);
        GameObject collectible = Obj("Collectible", prefabs);
        collectible.AddComponent<Collectible>().framesUntilDestroy = 300;
        collectible.AddComponent<SpriteRenderer>().size = new Vector2(2, 2);
        // The pickup's circle sits on a child tagged Collectible and has no body, so the physics
        // step reports it only against circles whose object has one, such as the player's.
        Obj("CollectibleCollider", collectible, 0, 0, "Collectible").AddComponent<CircleCollider2D>().radius = 1;

        GameObject player = Player(null, Bullet(prefabs));
        // As a child of the player at local z -10, the camera's world x and y always equal the
        // player's.
        GameObject cam = Obj("Main Camera", player, 0, 0, "MainCamera");
        cam.transform.localPosition = new Vector3(0, 0, -10);
        Camera(cam);
        // The border where Source spawns: just beyond the view widened by two thirds of an enemy.
        cam.AddComponent<EdgeCollider2D>().points = new[] {
            new Vector2(-51, -30), new Vector2(51, -30), new Vector2(51, 30), new Vector2(-51, 30), new Vector2(-51, -30) };

        GameObject logicObject = Obj("GameLogic");
        logicObject.AddComponent<AudioSource>();
        var logic = logicObject.AddComponent<GameLogic>();
        logic.overlayInfoPanel = Obj("OverlayInfoPanel");
        logic.statsCounter = Obj("StatsCounter", logic.overlayInfoPanel).AddComponent<Text>();
        // No listener is added here, unlike the other buttons; Button skips a null action.
        logic.pauseButton = Button(logic.overlayInfoPanel, "Pause", null);
        logic.pausePanel = Obj("PausePanel");
        Button(logic.pausePanel, "Resume", logic.OnPause);
        Button(logic.pausePanel, "Back", logic.OnBackButtonPressed);
        logic.replayPanel = Obj("ReplayPanel");
        logic.endBlaBla = Obj("EndBlaBla", logic.replayPanel).AddComponent<Text>();
        Button(logic.replayPanel, "Replay", logic.OnReplayButtonPressed);
        Button(logic.replayPanel, "Back", logic.OnBackButtonPressed);

        var source = Obj("Source").AddComponent<Source>();
        source.enemiesPrefabs = new[] { enemy };
        source.target = player;
        source.CollectiblePrefab = collectible;

        GameObject pulser = Obj("Pulser");
        pulser.AddComponent<AudioSource>();
        // With 50 here the heartbeat test expects the sound to have started after 51 frames.
        pulser.AddComponent<Pulser>().pulseInterval = 50;

        Obj("Background").AddComponent<Background>();
    }

    /// <summary>
    /// x and y are offsets from the parent, since they go into localPosition; a null parent makes a
    /// root object.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    static void Camera(GameObject o) => o.AddComponent<Camera>().orthographicSize = 27;

    static Button Button(GameObject panel, string name, Action onClick)
    {
        GameObject o = Obj(name, panel);
        o.AddComponent<CanvasRenderer>();
        var button = o.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// size is the diameter: the sprite is size by size and the circle's radius is half of it, so
    /// enemies, the player and bullets get radii 2, 1 and 0.5. The Animator maps the given trigger
    /// to a state named Dead; bullets pass null and get none.
    /// </summary>
    static void Body(GameObject o, float size, string trigger)
    {
        o.AddComponent<SpriteRenderer>().size = new Vector2(size, size);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<CircleCollider2D>().radius = size / 2;
        if (trigger != null)
            o.AddComponent<Animator>().transitions = new Dictionary<string, string> { [trigger] = "Dead" };
    }

    static GameObject Enemy(GameObject prefabs, float x, float y)
    {
        GameObject o = Obj("Enemy", prefabs, x, y, "Enemy");
        Body(o, 4, "Explode");
        o.AddComponent<AudioSource>();
        // Long enough off-screen for the pulses to bring a new cell into view.
        o.AddComponent<Enemy>().framesUntilDestroy = 150;
        return o;
    }

    static GameObject Bullet(GameObject prefabs)
    {
        GameObject o = Obj("Bullet", prefabs);
        Body(o, 1, null);
        o.AddComponent<Bullet>();
        return o;
    }

    static GameObject Player(GameObject parent, GameObject bullet)
    {
        GameObject o = Obj("Player", parent, 0, 0, "Player");
        Body(o, 2, "Die");
        var player = o.AddComponent<PlayerController>();
        player.bullet = bullet;
        // The tests expect both axes at 1 for 150 frames to reach (60, 60): 20 units a second
        // times 0.02 s a step times 150 frames.
        player.speed = 20;
        player.bulletSpeed = 50;
        player.shootSound = o.AddComponent<AudioSource>();
        player.collectSound = o.AddComponent<AudioSource>();
        player.getKilledSound = o.AddComponent<AudioSource>();
        // The tests read the ammo count from this TextMesh.
        Obj("AmmoCounter", o).AddComponent<TextMesh>();
        return o;
    }
}
