/*
 * xUnit tests build the scenes through Example, then drive the game with gaze and frames and read
 * the outcome from objects, private fields and console lines. Each test's constructor sends the
 * console to a StringWriter, registers the scene builders, loads Main Scene afresh and runs one
 * frame so that every script has had Awake and Start. Most tests pick a button with Choose and
 * then run frames until a condition holds, since positions and timings follow from the 0.02-second
 * frame step.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// The engine's state is static: one test at a time, each loading its scene afresh.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private readonly StringWriter console = new StringWriter();

    public GameTests()
    {
        // The stub prints sounds, animations and scene loads to the console, so Count can check
        // how many times each happened.
        Console.SetOut(console);
        Example.Register();
        Host.Load("Main Scene");
        Host.Frame();
    }

    private static GameObject Find(string name) => Example.Find(name);
    private static RigidbodyFirstPersonController Player => Find("Player").GetComponent<RigidbodyFirstPersonController>();
    private static float Speed => Player.movementSettings.ForwardSpeed;
    private static float PlayerZ => Player.transform.position.z;
    private static Image Fill => Find("Fill").GetComponent<Image>();
    private static string ActiveScene => SceneManager.GetActiveScene().name;
    private int Count(string line) => console.ToString().Split(Environment.NewLine).Count(l => l == line);

    /// <summary>
    /// Chooses a button by gaze and looks away once it is chosen.
    /// </summary>
    private static void Choose(string button)
    {
        Example.Look(button);
        // 2.2 seconds outlasts the two-second fill that the gaze test measures, so the button is
        // chosen before the pointer moves away.
        Example.Run(2.2);
        Example.LookAway();
    }

    [Fact]
    public void SplashLoadsTheMainSceneAfterItsDelay()
    {
        Host.Load("Reporter Scene");
        // 0.98 seconds stays under the splash delay of 1; the next 0.1 crosses it, and the load
        // only lands at the end of a frame.
        Example.Run(0.98);
        Assert.Equal("Reporter Scene", ActiveScene);
        Example.Run(0.1);
        Assert.Equal("Main Scene", ActiveScene);
    }

    [Fact]
    public void GazeFillsTheRingInTwoSecondsThenChoosesTheButtonOnce()
    {
        Example.Look("Loop Button");
        Example.Run(1.9);
        // A fill rising evenly over 2 seconds would read 0.95 after 1.9, inside this range.
        Assert.InRange(Fill.fillAmount, 0.9f, 0.99f);
        Example.Run(0.2);
        Assert.NotNull(Find("Loop Button Selected"));
        Assert.False(Find("Pointer").activeSelf);
        Example.Run(1);
        Assert.Equal(0, Fill.fillAmount);
    }

    [Fact]
    public void LeavingAButtonEmptiesTheRingAndAnUnlistedNameNeverFills()
    {
        Example.Look("Home Button");
        Example.Run(1);
        Assert.True(Fill.fillAmount > 0);
        Example.LookAway();
        // One frame is enough: that frame's trigger check finds the pair apart and sends the exit.
        Host.Frame();
        Assert.Equal(0, Fill.fillAmount);

        // This trigger is not in Example.buttons and is placed beyond the row's last button at x
        // 10.
        GameObject other = new GameObject("Exit Button");
        other.transform.localPosition = new Vector3(20, 10, 0);
        other.AddComponent<SphereCollider>().isTrigger = true;
        Example.Look("Exit Button");
        Example.Run(3);
        Assert.Equal(0, Fill.fillAmount);
        // It is still named as created, whereas a chosen button is looked up as its name plus
        // Selected.
        Assert.Equal("Exit Button", other.name);
    }

    [Fact]
    public void ForwardShowsLevelOneAndPlaysTheSecondTrackBehindTheFadeThenStartsTheRace()
    {
        Choose("Forward Button");
        Assert.True(Find("Level 1").activeSelf);
        Assert.False(Find("Level 2").activeSelf);
        Assert.Equal("Total Score: 0", GameObject.FindWithTag("ScoreText").GetComponent<TextMesh>().text);
        Assert.False(Player.mobileAccelerFlag);

        Example.Run(5, () => Player.mobileAccelerFlag);
        AudioSource[] musics = (AudioSource[])typeof(SoundManager).GetField("musics", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundManager.instance);
        Assert.True(musics[0].mute);
        Assert.False(musics[1].mute);
        Assert.True(musics[1].isPlaying);
        Assert.False(Find("Camera").GetComponent<GvrHead>().trackRotation);
        Assert.Equal(0, Find("Black").GetComponent<Image>().fillAmount);
        Assert.False(Player.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void LockedSlopeLoadsTheLoginSceneAndTurnsVrOff()
    {
        XRSettings.enabled = true;
        // Fetched before the choice, because the scene change clears Host.objects and Find could
        // no longer reach it afterwards.
        GameObject lockObj = Find("Lock");
        Choose("Slope Button");
        Assert.Equal("Login Scene", ActiveScene);
        Assert.False(XRSettings.enabled);
        Assert.True(lockObj.activeSelf);
    }

    [Fact]
    public void StartGameStartsTheRaceInPlace()
    {
        Choose("Start Game Button");
        Example.Run(5, () => Player.mobileAccelerFlag);
        Example.Run(1);
        Assert.True(PlayerZ > 0);
        Assert.False(Find("Level 1").activeSelf);
    }

    [Fact]
    public void HomeLoadsTheSceneAgainFresh()
    {
        Choose("Home Button");
        // Once from the constructor and once more from Home.
        Assert.Equal(2, Count("Scene loaded: Main Scene"));
        Assert.NotNull(Find("Home Button"));
        Assert.Null(Find("Home Button Selected"));
    }

    [Fact]
    public void RaceSpeedRampsToFourteenAndStopsThereCarryingThePlayerForward()
    {
        Choose("Forward Button");
        Example.Run(20, () => Speed >= 14);
        float top = Speed, z = PlayerZ;
        Assert.InRange(top, 14f, 14.1f);
        Example.Run(1);
        Assert.Equal(top, Speed);
        // A second at speed 14 covers 14 units: 50 frames times 14 times 0.02.
        Assert.InRange(PlayerZ - z, 13.5f, 14.5f);
    }

    [Fact]
    public void FlagsPlayTheirSoundAndAddAHundredEach()
    {
        Choose("Forward Button");
        // Past z 50, so both flags, at 20 and 40, have been reached.
        Example.Run(30, () => PlayerZ > 50);
        Assert.Equal(2, Count("Sound: Get Score"));
        Assert.Equal("Total Score: 200", GameObject.FindWithTag("ScoreText").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void JumpAreaJumpsFasterLooksAtItsTargetForTwoSecondsAndPlaysTheSpring()
    {
        Choose("Forward Button");
        Example.Run(30, () => Player.lookFlag);
        Assert.Equal(5, Player.movementSettings.JumpForce);
        Assert.InRange(Speed, 14.3f, 14.4f);
        Assert.Equal(1, Count("Sound: Spring"));
        Assert.Equal(1, Count("Animation: Spring"));
        // This frame's FixedUpdate sets the vertical speed to the jump force of 5, then gravity
        // takes 9.81 × 0.02 ≈ 0.2, leaving about 4.8.
        Host.Frame();
        Assert.True(Player.GetComponent<Rigidbody>().velocity.y > 4);
        // The jump target sits at x 2, so facing it gives a positive sideways component.
        Assert.True(Player.transform.forward.x > 0);
        Example.Run(1.9);
        Assert.True(Player.lookFlag);
        Example.Run(0.2);
        Assert.False(Player.lookFlag);
    }

    [Fact]
    public void LookAreaTurnsThePlayerBackToItsStartRotation()
    {
        Choose("Forward Button");
        Example.Run(30, () => PlayerZ > 120);
        Assert.True(Player.transform.forward.x > 0);
        Example.Run(10, () => PlayerZ > 165);
        // Expects forward to point straight along z again, to 4 decimal places, once the player is
        // past the Look Area at z 160.
        Assert.Equal(1f, Player.transform.forward.z, 4);
    }

    [Fact]
    public void RingGoesBackAndForthReversingItsSpinAndRingsOnTheWayThrough()
    {
        Choose("Forward Button");
        Transform ring = Find("Ring").transform;
        RotateManager rotate = ring.GetComponent<RotateManager>();
        // Starting lowest high and highest at 0 lets the first sample set both; each change of
        // rot.x counts as one reversal of spin.
        float lowest = 1000, highest = 0, spin = rotate.rot.x;
        int turns = 0;
        Example.Run(30, () =>
        {
            lowest = Math.Min(lowest, ring.localPosition.z);
            highest = Math.Max(highest, ring.localPosition.z);
            if (rotate.rot.x != spin) { turns++; spin = rotate.rot.x; }
            return PlayerZ > 200;
        });
        Assert.InRange(lowest, 184.8f, 185f);
        Assert.InRange(highest, 195f, 195.2f);
        Assert.True(turns >= 2);
        Assert.Equal(1, Count("Sound: Ring"));
        float tilt = ring.forward.y;
        Host.Frame();
        // One more frame must still change the tilt, so the ring keeps spinning.
        Assert.NotEqual(tilt, ring.forward.y);
    }

    [Fact]
    public void RaceEndStopsThePlayerAndBringsBackHeadTrackingAndThePointer()
    {
        Choose("Forward Button");
        Example.Run(60, Example.Stopped);
        Assert.Equal(0, Speed);
        Assert.True(Player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(PlayerZ > 230);
        Assert.True(Find("Camera").GetComponent<GvrHead>().trackRotation);
        // The stub's 0.## format drops zeros, so x and y print as 0.
        Assert.Equal("(0, 0, 8.82)", Find("Gaze Pointer").transform.localPosition.ToString());
        Assert.True(Find("Pointer").activeSelf);
    }

    [Fact]
    public void SkyboxGetsTheSharedMaterialAtStart()
    {
        Assert.Same(MaterialData.instance.skyBoxMat, Find("Skybox").GetComponent<Skybox>().material);
    }

    private static void LoadBundleLoader(string url)
    {
        // A scene builder registered per call, giving the loader's private androidUrl field the
        // address to fetch.
        Host.scenes["Loader"] = () => Example.Set(new GameObject("Loader").AddComponent<SceneLoader>(), "androidUrl", url);
        Host.Load("Loader");
    }

    [Fact]
    public void BundleLoaderLoadsTheFirstSceneThreeSecondsAfterTheDownloadThenFromTheCache()
    {
        string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zip");
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            archive.CreateEntry("Assets/Snow.png");
            archive.CreateEntry("Assets/Scenes/Snow Track.unity");
        }
        LoadBundleLoader(new Uri(zip).AbsoluteUri);
        Example.Run(2.9);
        Assert.Equal("Loader", ActiveScene);
        Example.Run(0.3);
        Assert.Equal("Snow Track", ActiveScene);

        File.Delete(zip);
        // With the file gone, the second load can only succeed from the stub's static WWW cache,
        // which Host.Load does not clear.
        LoadBundleLoader(new Uri(zip).AbsoluteUri);
        Example.Run(3.2);
        Assert.Equal("Snow Track", ActiveScene);
    }

    [Fact]
    public void FailedBundleDownloadPrintsTheErrorAndLoadsNothing()
    {
        // The stub WWW stores the exception's base message, which for a missing file names the
        // path.
        LoadBundleLoader("file:///nowhere/missing.zip");
        Example.Run(4);
        Assert.Equal("Loader", ActiveScene);
        Assert.Contains("missing.zip", console.ToString());
    }

    [Fact]
    public void RepliesAreReadByFieldName()
    {
        // System.Text.Json leaves public fields alone unless IncludeFields is set.
        JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };
        LoginResultJson login = JsonSerializer.Deserialize<LoginResultJson>(
            "{\"gamer_id\":\"g1\",\"games\":[{\"appid\":\"ride\"}],\"profile\":[{\"displayName\":\"Ann\"}]}", fields);
        Assert.Equal("g1", login.gamer_id);
        Assert.Equal("ride", login.games[0].appid);
        Assert.Equal("Ann", login.profile[0].displayName);
        LbScore entry = JsonSerializer.Deserialize<LbScore>("{\"score\":{\"score\":900},\"profile\":{\"displayName\":\"Ann\"}}", fields);
        Assert.Equal(900, entry.score.score);
        Assert.Equal("Ann", entry.profile.displayName);
    }
}
