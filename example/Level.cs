// The engine's part: builds the level as its scene would (blank materials, silent clips), runs frames, delivers contacts.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Level {
    /// <summary>
    /// Objects made through Add, in creation order; only these get the host's Awake, Start and
    /// Update messages.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();
    public readonly Material starMaterial = new Material { name = "star" }, activatedMaterial = new Material { name = "activated" },
        lineMaterial = new Material { name = "line" }, yellowMaterial = new Material { name = "yellow" };
    public readonly StarController[] stars = new StarController[3];
    public readonly LineController[] lines = new LineController[2];
    public readonly PlayerController player;
    public readonly GoalController goal;
    /// <summary>
    /// Made with new GameObject rather than Add, so these never join objects and get no messages.
    /// </summary>
    public readonly Text counter = new GameObject("Counter").AddComponent<Text>();
    public readonly GameObject winScreen = new GameObject("WinScreen");
    public readonly MenuController menu;
    public readonly Text resetText = new GameObject("ResetText").AddComponent<Text>();
    public readonly LevelEndTrigger levelEnd;
    public readonly Audioplayer music;

    public Level() {
        // a fresh load: the scripts' static singletons start empty
        GoalController.Singleton = null;
        Audioplayer.Instance = null;
        AudioSettings.dspTime = 0;

        // the player stands on top of a planet of radius 5 centred on the origin, the stars around it
        player = Add<PlayerController>("Player", new Vector3(0, 5, 0));
        // Touch and Fall hand this collider to the triggers; Fall sets the Rigidbody's velocity.
        player.gameObject.AddComponent<Collider>();
        player.gameObject.AddComponent<Rigidbody>();

        // Each is 5 from the origin, e.g. |(4, 3, 0)| = sqrt(16 + 9) = 5, so the stars sit on the
        // planet's surface.
        Vector3[] starPositions = { new Vector3(4, 3, 0), new Vector3(0, 3, 4), new Vector3(-4, 3, 0) };
        for (int i = 0; i < stars.Length; i++) {
            StarController star = stars[i] = Add<StarController>("Star " + (i + 1), starPositions[i]);
            star.gameObject.AddComponent<Collider>();
            MeshRenderer starRenderer = star.gameObject.AddComponent<MeshRenderer>();
            starRenderer.material = starMaterial;
            Set(star, "animator", star.gameObject.AddComponent<Animator>(), "starRenderer", starRenderer,
                "activatedMaterial", activatedMaterial, "audioSource", star.gameObject.AddComponent<AudioSource>());
        }
        // A half turn about z: up (0, 1, 0) becomes (0, -1, 0), so star 3 starts upside down.
        stars[2].transform.rotation = new Quaternion(0, 0, 1, 0);
        // Line i joins stars i and i + 1, so lines must stay one shorter than stars.
        for (int i = 0; i < lines.Length; i++) {
            LineController line = lines[i] = Add<LineController>("Line " + (i + 1), Vector3.zero);
            LineRenderer lineRenderer = line.gameObject.AddComponent<LineRenderer>();
            lineRenderer.material = lineMaterial;
            Set(line, "star0", stars[i], "star1", stars[i + 1], "lineRenderer", lineRenderer, "yellowMaterial", yellowMaterial);
        }

        goal = Add<GoalController>("Goal", Vector3.zero);
        goal.playerController = player;
        Set(goal, "WinScreen", winScreen, "text", counter);

        resetText.color = new Color(0, 1, 0, 1);
        menu = Add<MenuController>("Menu", Vector3.zero);
        Set(menu, "playerController", player, "resetText", resetText);

        levelEnd = Add<LevelEndTrigger>("LevelEnd", new Vector3(0, -20, 0));
        levelEnd.gameObject.AddComponent<Collider>();
        // Read after the player was placed, so this is (0, 5, 0); Vector3 is a struct, so later
        // moves of the player leave it unchanged.
        Set(levelEnd, "startposition", player.transform.position);

        music = Add<Audioplayer>("Music", Vector3.zero);
        music.gameObject.AddComponent<AudioSource>();
        for (int i = 0; i < music.clips.Length; i++) {
            // Clip 0 lasts 4 seconds, clip 1 lasts 5.
            music.clips[i] = new AudioClip { name = "clip " + i, length = 4 + i };
        }

        // Awake reaches every object before any Start, both in creation order.
        objects.ForEach(o => o.SendMessage("Awake"));
        objects.ForEach(o => o.SendMessage("Start"));
    }

    private T Add<T>(string name, Vector3 position) where T : Component, new() {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        objects.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    // serialized fields, set by name as the scene file does
    private static void Set(Component component, params object[] fields) {
        // fields alternates names and values; Set(goal, "WinScreen", winScreen, "text", counter)
        // sets WinScreen, then text.
        for (int i = 0; i < fields.Length; i += 2) {
            // Only non-public instance fields are found; for an unknown name GetField returns
            // null, and calling SetValue on it throws NullReferenceException.
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
    }

    // the player reaches star n (1 to 3)
    public void Touch(int n) {
        // n is one-based, so Touch(1) uses stars[0], and 4 throws IndexOutOfRangeException.
        player.transform.position = stars[n - 1].transform.position;
        stars[n - 1].gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
    }

    // the player drops into the level end trigger
    public void Fall() {
        // A falling speed, so a zero velocity afterwards shows the level end handled the player.
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, -10, 0);
        player.transform.position = levelEnd.transform.position;
        levelEnd.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
    }

    // seconds of frames, fifty a second, each calling Update on the active objects
    public void Wait(float seconds) {
        // Rounded frame count: Wait(1.1f) runs 55 frames and advances dspTime by about 1.1; zero
        // or less runs none.
        for (int frame = 0; frame < (int)System.Math.Round(seconds * 50); frame++) {
            Time.deltaTime = 0.02f;
            AudioSettings.dspTime += Time.deltaTime;
            // The active list is taken before any Update runs, so an object deactivated mid-frame
            // still gets this frame's Update; component enabled flags are not checked.
            objects.FindAll(o => o.activeSelf).ForEach(o => o.SendMessage("Update"));
        }
    }
}
