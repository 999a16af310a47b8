// The start: plays the Unity host's part. It builds the scenes (the stand-in for scene files), turns the
// head onto a menu button, runs the frames and prints what the player ends with.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityStandardAssets.Characters.FirstPerson;

public static class Example
{
    public static readonly string[] buttons = { "Forward Button", "Slope Button", "Loop Button", "Restart Button", "Home Button", "Start Game Button" };

    public static void Main(string[] args)
    {
        Register();
        Host.Load("Reporter Scene");
        // The 1.1 seconds of frames outlast the time of 1 given to the splash in Register; at 0.02
        // seconds a frame this is 55 frames.
        Run(1.1);
        // A name that is not in the current scene makes Look throw, because Find returns null for
        // it.
        Look(args.Length > 0 ? args[0] : "Forward Button");
        Run(3);
        LookAway();
        Run(120, Stopped);

        // Looked up in whatever scene is current now, so it is null if the run ended in a scene
        // without a Player, which the check below allows for.
        GameObject player = Find("Player");
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name + ", VR: " + XRSettings.enabled);
        Console.WriteLine("Level shown: " + (Host.objects.Find(o => o.name.StartsWith("Level ") && o.activeSelf)?.name ?? "none"));
        // FindWithTag skips inactive objects, so while Level 1 is hidden this finds nothing and
        // the null-conditional chain prints an empty text.
        Console.WriteLine("Score text: " + GameObject.FindWithTag("ScoreText")?.GetComponent<TextMesh>().text);
        if (player != null)
            Console.WriteLine("Player at " + player.transform.position + ", speed " + player.GetComponent<RigidbodyFirstPersonController>().movementSettings.ForwardSpeed);
    }

    /// <summary>
    /// Registers the code that creates each scene's objects.
    /// </summary>
    public static void Register()
    {
        // Assigning by key replaces any earlier entry, so calling Register again, as each test's
        // constructor does, is harmless.
        Host.scenes["Reporter Scene"] = () =>
        {
            ReporterSceneManager splash = new GameObject("Reporter").AddComponent<ReporterSceneManager>();
            // Set uses reflection, so these fields may be private; the splash gets them before any
            // frame runs its Awake or Start.
            Set(splash, "time", 1f);
            Set(splash, "sceneName", "Main Scene");
        };
        Host.scenes["Main Scene"] = MainScene;
    }

    static void MainScene()
    {
        GameObject sky = new GameObject("Skybox");
        sky.AddComponent<MaterialData>().skyBoxMat = new Material();
        sky.AddComponent<Skybox>();
        sky.AddComponent<MaterialFixer>();

        GameObject sound = new GameObject("Sound Manager");
        Set(sound.AddComponent<SoundManager>(), "musics", new[] { sound.AddComponent<AudioSource>(), sound.AddComponent<AudioSource>() });
        Make("Sounds", sound.transform, 0, 0, 0).AddComponent<AudioSource>();
        new GameObject("Score Manager").AddComponent<ScoreManager>();

        GameObject level1 = new GameObject("Level 1"), level2 = new GameObject("Level 2");
        level1.SetActive(false);
        level2.SetActive(false);
        Set(new GameObject("Game Manager").AddComponent<GameManager>(), "levels", new[] { level1, level2 });

        // Make gives the player a radius-1 collider, which is then made solid; touches are still
        // reported because the buttons, flags and areas are triggers.
        GameObject player = Make("Player", null, 0, 0, 0, 1);
        player.GetComponent<SphereCollider>().isTrigger = false;
        // While kinematic, the stub's physics neither moves the player nor applies gravity, so it
        // stays at the origin until something clears this flag.
        player.AddComponent<Rigidbody>().isKinematic = true;
        RigidbodyFirstPersonController controller = player.AddComponent<RigidbodyFirstPersonController>();
        player.AddComponent<PlayerTriggerManager>();
        PlayerManager playerManager = player.AddComponent<PlayerManager>();
        GameObject cam = Make("Camera", player.transform, 0, 0.6f, 0);
        cam.AddComponent<GvrHead>();
        // The gaze pointer sits 2 units ahead of the camera with a 0.3 trigger; as a child of the
        // camera under the player, it follows the player's position.
        GameObject pointer = Make("Gaze Pointer", cam.transform, 0, 0, 2, 0.3f);
        VRInputManager input = pointer.AddComponent<VRInputManager>();
        Image fill = Make("Fill", pointer.transform, 0, 0, 0).AddComponent<Image>();
        Make("Pointer", fill.transform, 0, 0, 0);
        Set(input, "inputImage", fill);
        Set(input, "blackImage", Make("Black", pointer.transform, 0, 0, 0).AddComponent<Image>());
        Set(input, "lockObj", Make("Lock", pointer.transform, 0, 0, 0));
        Set(input, "playerCam", cam.transform);
        playerManager.newPlayer = controller;
        playerManager.vrInputManager = pointer;

        // x = 4i - 10 gives -10, -6, -2, 2, 6 and 10 at height 10; with radius 1 each, buttons 4
        // apart never overlap one another.
        for (int i = 0; i < buttons.Length; i++)
            Make(buttons[i], null, 4 * i - 10, 10, 0, 1);

        // Level 1, down the track along z.
        Make("Flag", level1.transform, 0, 0, 20, 1);
        Make("Flag", level1.transform, 0, 0, 40, 1);
        GameObject jump = Make("Jump Area", level1.transform, 0, 0, 100, 1);
        JumpAreaManager area = jump.AddComponent<JumpAreaManager>();
        area.jumpForce = 5;
        area.lookAtFlag = true;
        // The target lies 2 units to the side at z 200, so facing it turns the player toward
        // positive x.
        area.lookTarget = Make("Jump Target", level1.transform, 2, 0, 200).transform;
        area.springFlag = true;
        GameObject spring = Make("Spring", jump.transform, 0, 0, 0);
        Set(spring.AddComponent<SpringManager>(), "animator", spring.AddComponent<Animator>());
        Make("Look Area", level1.transform, 0, 0, 160, 2);
        GameObject ring = Make("Ring", level1.transform, 0, 0, 190, 2);
        RingManager ringManager = ring.AddComponent<RingManager>();
        Set(ringManager, "speed", 0.1f);
        Set(ringManager, "z1", 185f);
        Set(ringManager, "z2", 195f);
        ring.AddComponent<RotateManager>().rot = new Vector3(3, 0, 0);
        Make("Race End", level1.transform, 0, 0, 230, 3);
        GameObject scoreText = Make("Score Text", level1.transform, 0, 3, 0);
        scoreText.tag = "ScoreText";
        scoreText.AddComponent<TextMesh>();
    }

    /// <summary>
    /// A scene object at a local place, with a trigger of that radius where one is given.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, float z, float radius = 0)
    {
        GameObject o = new GameObject(name);
        if (parent != null) o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        // With the default radius of 0 no collider is added, so the object takes no part in the
        // trigger checks.
        if (radius > 0)
        {
            SphereCollider c = o.AddComponent<SphereCollider>();
            c.radius = radius;
            c.isTrigger = true;
        }
        return o;
    }

    /// <summary>
    /// Sets a serialized field the way Unity's scene loader does, private ones too.
    /// </summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    public static GameObject Find(string name) => Host.objects.Find(o => o.name == name);

    /// <summary>
    /// Runs frames for that many seconds, or until done says so.
    /// </summary>
    public static void Run(double seconds, Func<bool> done = null)
    {
        // The 1e-9 slack stops float drift from adding a frame: Run(1.1) from 0 stops after 55
        // frames even if 55 additions of 0.02 land a hair below 1.1. done is asked before every
        // frame, so if it already holds, no frame runs; with no done, only the time ends the loop.
        for (double end = Host.time + seconds; Host.time < end - 1e-9 && !(done?.Invoke() ?? false);)
            Host.Frame();
    }

    /// <summary>
    /// Moves the gaze pointer onto the named object, as turning the headset would.
    /// </summary>
    public static void Look(string name)
    {
        Transform pointer = Find("Gaze Pointer").transform;
        // The local position is the target's world position minus the camera's, so with the stub's
        // rotation-free positions the pointer lands on the target: Forward Button at (-10, 10, 0)
        // and the camera at (0, 0.6, 0) give (-10, 9.4, 0).
        pointer.localPosition = Find(name).transform.position - pointer.parent.position;
    }

    public static void LookAway() { Find("Gaze Pointer")?.transform.localPosition = new Vector3(0, 0, 2); }

    /// <summary>
    /// True once the race has stopped the player, or where there is no player.
    /// </summary>
    public static bool Stopped()
    {
        RigidbodyFirstPersonController player = Find("Player")?.GetComponent<RigidbodyFirstPersonController>();
        // && binds tighter than ||. The player starts kinematic with the flag off, so needing both
        // keeps this false before the race begins.
        return player == null || player.mobileAccelerFlag && player.GetComponent<Rigidbody>().isKinematic;
    }
}
