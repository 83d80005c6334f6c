/*
 * Drives a scene through Host text commands (swipe, release, gap, land, click, frames, and others)
 * and checks the one-line screen summary that Host returns along with the objects under the
 * controller, canvas and pool. SceneTest resets the shared static state before each test: time
 * runs again, the pool is emptied, and the saved best score goes to a temporary folder that
 * Dispose deletes. Each GameTests case then follows one play path, such as scoring a combo,
 * landing, dying or restarting, and checks its effects on score, rings, camera, pop-ups and the
 * saved file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a new run of the example would: time running, an empty pool, and a folder of its
/// own for BestPoint.txt.</summary>
public abstract class SceneTest : IDisposable
{
    /// <summary>
    /// Each test gets its own new folder, so a best score saved by one test can't leak into the
    /// next.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected readonly Host host;

    protected SceneTest()
    {
        // The tests expect BestPoint.txt to appear in this folder, so the variable is set before
        // Host is built.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        // A death sets timeScale to 0, and because this state is static it would otherwise carry
        // into the next test.
        Time.timeScale = 1;
        // Clears the pool before Host is built so that objects returned during an earlier test
        // aren't handed out again.
        new GameObject("Pool").AddComponent<ObjectPool>().ClearPool();
        host = new Host();
    }

    protected string BestFile => Path.Combine(folder, "BestPoint.txt");

    /// <summary>
    /// The tests treat each BoxCollider under the controller as one ring.
    /// </summary>
    protected BoxCollider[] Rings() => host.Controller.GetComponentsInChildren<BoxCollider>();

    /// <summary>The turn from one yaw to another, from -180 to 180.</summary>
    protected static double Turn(float from, float to) => (to - from + 540) % 360 - 180;

    /// <summary>
    /// Deletes the folder recursively, BestPoint.txt included.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);
}

public class GameTests : SceneTest
{
    /// <summary>
    /// Unity reports yaw from 0 to 360, so a small left turn reads as 352.5, and Turn(0, 352.5) =
    /// (352.5 + 540) % 360 - 180 = -7.5.
    /// </summary>
    float Yaw() => host.Controller.transform.eulerAngles.y;

    [Fact]
    public void StartSeedsSevenRingsAndShowsTheSavedBest()
    {
        var rings = Rings();
        // Seven rings are spaced 1.5 apart, starting at -2.5.
        Assert.Equal(new[] { -2.5f, -4f, -5.5f, -7f, -8.5f, -10f, -11.5f }, rings.Select(r => r.transform.position.y));
        Assert.All(rings, r => Assert.Contains(r.name, GameController.platformPrefabs.Select(p => p + "(Clone)")));
        // With no saved file, the best label shows 0; writing 42 and building a new Host shows
        // that the best is read at start.
        Assert.Contains("| best \"最佳: 0\" shown |", host.Screen());

        File.WriteAllText(BestFile, "42");
        Assert.Contains("| best \"最佳: 42\" shown |", new Host().Screen());
    }

    [Fact]
    public void SwipeTurnsTheTowerUntilReleaseAndNotAfterDeath()
    {
        // The expected -7.5 comes from a swipe of 4 over 3 steps. The later checks show that a
        // release or a canceled touch stops turning, and that after death a swipe no longer turns
        // the tower.
        host.Run("swipe 4 3");
        Assert.Equal(-7.5, Turn(0, Yaw()), 3);
        host.Run("release");
        host.Run("frames 3");
        Assert.Equal(-7.5, Turn(0, Yaw()), 3);
        host.Run("swipe -4 3");
        host.Run("release");
        Assert.Equal(0, Turn(0, Yaw()), 3);
        host.Run("swipe 4 3");
        Input.SetTouches(new Touch { phase = TouchPhase.Canceled });
        host.Run("frames 2");
        Assert.Equal(-7.5, Turn(0, Yaw()), 3);

        host.Run("land deadly");
        host.Run("swipe 4 3");
        Assert.Equal(-7.5, Turn(0, Yaw()), 3);
    }

    [Fact]
    public void GapsScoreInAComboAndTheBrokenRingGoesBackToThePool()
    {
        var ring = Rings()[0];
        var piece = ring.GetComponentsInChildren<MeshCollider>()[0];
        var start = piece.transform.localPosition;

        var screen = host.Run("gap");
        Assert.StartsWith("score 1 | best \"最佳: 0\" hidden |", screen);
        // Passing a gap adds one ring below the lowest one: -11.5 - 1.5 = -13.
        Assert.Contains("| rings 8, lowest -13 |", screen);
        // The camera follows the ball at an offset of 1.025.
        Assert.Equal(host.Ball.transform.position.y + 1.025f, host.Camera.transform.position.y, 3);
        Assert.Equal(4, host.TextObject.GetComponent<Rigidbody>().velocity.y);
        Assert.NotEqual(start, piece.transform.localPosition);
        Assert.False(piece.enabled);
        host.Run("frames 1");
        Assert.Equal("+1", host.Canvas.GetComponentInChildren<PPController>().GetComponentInChildren<Text>().text);

        // The second gap in a row scores 2, so 1 + 2 = 3. It adds one LBQController and a second
        // pop-up.
        screen = host.Run("gap");
        Assert.StartsWith("score 3 |", screen);
        Assert.Single(host.Canvas.GetComponentsInChildren<LBQController>());
        Assert.Equal(2, host.Canvas.GetComponentsInChildren<PPController>().Length);

        // After 30 frames the broken ring is back in the pool: it is inactive, its piece has been
        // moved back, its colliders are enabled again and the tilt is undone.
        host.Run("frames 30");
        Assert.False(ring.gameObject.activeSelf);
        Assert.Equal(start, piece.transform.localPosition);
        Assert.True(piece.enabled && ring.enabled);
        Assert.Equal(0, piece.transform.parent.localEulerAngles.x, 3);
    }

    [Fact]
    public void SafeLandingBouncesLeavesASplashAndEndsTheCombo()
    {
        host.Run("gap");
        var camera = host.Camera.transform.position.y;
        var screen = host.Run("land safe");
        // A safe landing bounces the ball up at 3.2 without moving the camera.
        Assert.Equal(3.2f, host.Ball.GetComponent<Rigidbody>().velocity.y);
        Assert.Contains("| splashes 1 |", screen);
        var splash = host.Controller.GetComponentsInChildren<Transform>().Single(t => t.name == "Tuya(Clone)");
        Assert.Equal("Aplatform", splash.parent.tag);
        Assert.Equal(camera, host.Camera.transform.position.y);

        // The landing ended the combo, so the next gap scores 1 + 1 = 2 rather than 1 + 3 = 4.
        Assert.StartsWith("score 2 |", host.Run("gap"));
        host.Run("frames 30");
        Assert.False(splash.gameObject.activeSelf);
    }

    [Fact]
    public void ALandingAfterThreeGapsSmashesEvenADeadlyPiece()
    {
        host.Run("gap");
        host.Run("gap");
        host.Run("gap");
        // After three gaps (-2.5, -4, -5.5), the ring at -7 is the one the ball lands on.
        var ring = Rings().Single(r => r.transform.position.y == -7f);
        var screen = host.Run("land deadly");
        // Three gaps score 1 + 2 + 3 = 6. The landing adds 4, the next step of the combo, and
        // breaks the ring instead of killing the ball.
        Assert.StartsWith("score 10 |", screen);
        Assert.Contains("| die screen hidden |", screen);
        Assert.True(ring.GetComponentInChildren<PA_Controller>().isBroking);
        Assert.False(ring.enabled);
    }

    [Fact]
    public void DeathFreezesTimeAndSavesOnlyANewBest()
    {
        var ring = Rings()[0];
        host.Run("gap");
        var screen = host.Run("land deadly");
        Assert.Contains("| die screen shown |", screen);
        Assert.EndsWith("| timeScale 0", screen);
        // The score of 1 is higher than the empty start, so it is saved. With 100 on file, the
        // later death at score 1 leaves the file as it is.
        Assert.Equal("1", File.ReadAllText(BestFile));
        Assert.False(ring.gameObject.activeSelf);

        File.WriteAllText(BestFile, "100");
        host.Run("click");
        host.Run("gap");
        host.Run("land deadly");
        Assert.Equal("100", File.ReadAllText(BestFile));
    }

    [Fact]
    public void ClickAfterDeathRestartsMainScene()
    {
        host.Run("gap");
        host.Run("gap");
        host.Run("land deadly");
        var screen = host.Run("click");
        // The best of 3 comes from two gaps (1 + 2). The restart puts score, rings and time back
        // to how they were at start.
        Assert.StartsWith("score 0 | best \"最佳: 3\" shown | die screen hidden |", screen);
        Assert.Contains("| rings 7, lowest -11.5 |", screen);
        Assert.EndsWith("| timeScale 1", screen);
    }

    [Fact]
    public void APopUpFadesBackToThePoolAndIsReused()
    {
        host.Run("gap");
        var popup = host.Canvas.GetComponentInChildren<PPController>();
        // A pop-up stays active for 19 frames and goes back to the pool on the 20th.
        host.Run("frames 19");
        Assert.True(popup.gameObject.activeSelf);
        host.Run("frames 1");
        Assert.False(popup.gameObject.activeSelf);

        host.Run("gap");
        host.Run("frames 1");
        Assert.Same(popup, host.Canvas.GetComponentInChildren<PPController>());
        // One frame after reuse, the pop-up is back at its start height of 430, in its starting
        // color, with alpha 0.95.
        Assert.Equal(430, popup.transform.localPosition.y, 3);
        var color = popup.GetComponentInChildren<Text>().color;
        Assert.Equal((1f, 0.75f, 0.03f), (color.r, color.g, color.b));
        Assert.Equal(0.95, color.a, 3);
    }

    [Fact]
    public void AMovingRingSweepsOneWayThenBack()
    {
        var pool = host.Controller.GetComponent<ObjectPool>();
        var ring = (GameObject)pool.Get("M_00", new Vector3(0, -20, 0), Quaternion.identity, host.Controller.transform);
        var holder = ring.GetComponentInChildren<MovePlatformController>().transform;
        // The holder of an M_00 ring turns to 60 degrees in 30 frames, then back to 0 in the next
        // 30.
        host.Run("frames 30");
        Assert.Equal(60, Turn(0, holder.localEulerAngles.y), 2);
        host.Run("frames 30");
        Assert.Equal(0, Turn(0, holder.localEulerAngles.y), 2);
    }

    [Fact]
    public void RingsBelowLevelTenAreOnlyTheFirstSeven()
    {
        var game = host.Controller.GetComponent<GameController>();
        // SetPrefabs picks at random, so 2000 draws are used to make sure every allowed name shows
        // up. Below level 10, every one of the first seven names appears; at level 10, C_07, some
        // M_ ring and W_00 appear.
        var low = Enumerable.Range(0, 2000).Select(_ => game.SetPrefabs(9)).ToHashSet();
        Assert.Subset(GameController.platformPrefabs.Take(7).ToHashSet(), low);
        var high = Enumerable.Range(0, 2000).Select(_ => game.SetPrefabs(10)).ToHashSet();
        Assert.Contains("C_07", high);
        Assert.Contains(high, name => name.StartsWith("M_"));
        Assert.Contains("W_00", high);
    }

    [Fact]
    public void ThePoolHandsBackAReturnedObjectUntilCleared()
    {
        var pool = host.Controller.GetComponent<ObjectPool>();
        var splash = (GameObject)pool.Get("Tuya", host.Canvas.transform);
        pool.Return(splash);
        Assert.False(splash.activeSelf);
        // The returned object comes back active and under its new parent.
        Assert.Same(splash, pool.Get("Tuya", host.Ball.transform));
        Assert.True(splash.activeSelf);
        Assert.Same(host.Ball.transform, splash.transform.parent);

        pool.Return(splash);
        // After ClearPool, a returned object is no longer handed out, and Get creates a new one.
        pool.ClearPool();
        Assert.NotSame(splash, pool.Get("Tuya", host.Ball.transform));
    }
}
