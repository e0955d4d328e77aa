// Combos and bonuses, obstacles and stuns, tutorial, pause, statistics: in the main scene.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own scene through Fresh, then drives it by spawning coins and obstacles at
/// the critter, tapping and stepping time with Host.Run or Keep; assertions on static counters such
/// as ComboSystem.CurrentChain rely on Fresh restoring those statics before every scene.
/// </summary>
public class GameplayTests
{
    // A returning player's game, started by Play and a tap; the coin spawner off so the test places the coins.
    static MainScene Game(bool obstacles = false)
    {
        // A fixed seed, so the random choices in the scene repeat on every run.
        UnityEngine.Random.InitState(7);
        Fresh.Reset();
        PlayerPrefs.SetInt("playTutorial", 1);
        PlayerPrefs.SetInt("threeIndex", 1);
        PlayerPrefs.Save();
        MainScene s = Fresh.Start();
        // Switched off before the 3 s warm-up, so no coin appears that the test did not place.
        CollectibleSpawner.SetSpawning(false);
        Host.Run(3);
        // Zeroing every phase's limits stops clouds, balloons, rockets, planes and special
        // balloons alike; tests passing obstacles true keep the scene's own limits.
        if (!obstacles)
            foreach (SpawnPhase p in s.Root.GetComponentInChildren<ObstacleSpawner>().spawnPhases) p.maxClouds = p.maxLoons = p.maxRocketsPlanes = p.maxSpecialLoons = 0;
        Fresh.Click("Play");
        Fresh.Tap(0.4f);
        return s;
    }

    /// <summary>
    /// Spawned on the critter, so the single 0.05 s step after it is enough for the pick-up; a null
    /// prefab means the scene's plain coin.
    /// </summary>
    static void Coin(MainScene s, GameObject prefab = null)
    {
        (prefab ?? s.CoinPrefab).Spawn(s.Cube.transform.position, Quaternion.identity);
        Host.Run(0.05f);
    }

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips inactive texts, so only a text that is
    /// showing counts.
    /// </summary>
    static bool Floating(MainScene s, string text) => s.Gui.GetComponentsInChildren<Text>().Any(t => t.text == text);

    // Taps whenever the critter has fallen below the middle (y 10) or heads for a side wall, as a player keeps it up.
    static void Keep(MainScene s, float seconds)
    {
        // t advances by 0.05 s per step, or by 0.1 s for a tap, which holds the finger down 0.1 s
        // and runs nothing after; the loop can overrun seconds by up to 0.1 s.
        for (float t = 0; t < seconds; t += 0.05f)
        {
            Vector3 at = s.Cube.transform.position;
            // Outward when position and velocity on x share a sign beyond x 4 and below y 16: at x
            // 5 moving at 2 the product is 10, so the critter gets a tap.
            bool outward = at.x * s.Cube.GetComponent<Rigidbody2D>().velocity.x > 0 && Mathf.Abs(at.x) > 4 && at.y < 16;
            // Taps only while the critter is Idle; in any other state the step just runs.
            if ((at.y < 10 || outward) && CubeController.CurrentState == CubeController.State.Idle) { Fresh.Tap(0); t += 0.1f; }
            else Host.Run(0.05f);
        }
    }


    [Fact]
    public void CoinsInJumpsChainAndBonusesAndSpecialCoinsRain()
    {
        MainScene s = Game();
        // This coin falls in the jump begun by Game's tap and the next in a second jump, so the
        // chain reaches 2 and the score 3: one point for the first coin, two for the second.
        Coin(s);
        Fresh.Tap(0.4f);
        Coin(s);
        Assert.Equal(2, ComboSystem.CurrentChain);
        Assert.True(Floating(s, "+2"));
        Assert.Equal(3, Score.CurrentScore);
        // 1.1 s more with no tap keeps the same jump going, so the next coin is expected to bring
        // the long jump bonus.
        Host.Run(1.1f);
        Coin(s);
        Assert.True(Floating(s, "+5 LONG JUMP BONUS"));
        Fresh.Tap(0.2f);
        // A balloon 1 unit under the critter is expected to stun it, and a coin taken while
        // stunned brings the bounce bonus.
        s.BalloonPrefab.Spawn(s.Cube.transform.position - new Vector3(0, 1f, 0), Quaternion.identity);
        Host.Run(0.05f);
        Assert.Equal(CubeController.State.Stunned, CubeController.CurrentState);
        Coin(s);
        Assert.True(Floating(s, "+5 BOUNCE BONUS"));
        Host.Run(1);

        // Special balloons rise with red coins; the critter takes the red coin of each of three.
        foreach (SpawnPhase p in s.Root.GetComponentInChildren<ObstacleSpawner>().spawnPhases) { p.maxSpecialLoons = 1; p.specialLoonsWaitTime = 1; }
        for (int i = 1; i <= 3; i++)
        {
            Collectible red = null;
            // Up to 200 steps of 0.05 s, looking for a balloon whose child at index 4 holds a
            // collectible.
            for (int f = 0; f < 200 && red == null; f++)
            {
                Keep(s, 0.05f);
                red = UnityEngine.Object.FindObjectsOfType<Balloon>().Select(b => b.transform.GetChild(4).GetComponentInChildren<Collectible>()).FirstOrDefault(c => c != null);
            }
            Assert.True(red.specialCoin, "a special balloon hangs a red coin");
            // The coin's grandparent is the balloon; shifting it by the gap between coin and
            // critter puts the coin on the critter.
            Transform loon = red.transform.parent.parent;
            loon.position += s.Cube.transform.position - red.transform.position;
            Host.Run(0.05f);
            Assert.True(Floating(s, i + "/3"));
            // The balloon is recycled to get it out of the way before the next one is sought.
            loon.gameObject.Recycle();
        }
        // Rain coins are told apart by their z of -59.
        Collectible[] Rain() => UnityEngine.Object.FindObjectsOfType<Collectible>().Where(c => c.transform.position.z == -59).ToArray();
        Keep(s, 1);
        Assert.NotEmpty(Rain());
        // After 3.3 s of rain the coins are recorded; a second later none may be new, so the rain
        // has stopped while the game goes on.
        Keep(s, 2.3f);
        Collectible[] last = Rain();
        Keep(s, 1);
        Assert.Equal(GameController.State.Gameplay, GameController.CurrentState);
        Assert.Empty(Rain().Except(last));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void ChainResetsOnAJumpWithoutACoin()
    {
        MainScene s = Game();
        Coin(s);
        Fresh.Tap(0.4f);
        Coin(s);
        Fresh.Tap(0.4f);
        Fresh.Tap(0.4f);
        // Two tapped jumps with no coin: the chain is expected back at 1, while HighestCombo keeps
        // the 2 reached before.
        Assert.Equal(1, ComboSystem.CurrentChain);
        Assert.Equal(2, Stats.HighestCombo);
    }

    [Fact]
    public void ObstaclesCrossFromAnEdgeAndStunTheCritterBySide()
    {
        MainScene s = Game(obstacles: true);
        var first = new System.Collections.Generic.Dictionary<ObstacleController, Vector2>();
        // About 5 s of play, noting where each obstacle is first seen and that no more than the
        // allowed number is out at once.
        for (int i = 0; i < 100; i++)
        {
            Keep(s, 0.05f);
            foreach (ObstacleController o in UnityEngine.Object.FindObjectsOfType<ObstacleController>())
                if (!first.ContainsKey(o)) first[o] = o.transform.position;
            Assert.True(CloudObstacle.Count <= 1 && Balloon.Count <= 2 && Plane.Count + Rocket.Count <= 1, "one of each at a time, a special balloon beside a balloon");
        }
        Assert.True(first.Keys.Any(o => o.GetComponent<CloudObstacle>()) && first.Keys.Any(o => o.GetComponent<Balloon>()) && first.Keys.Any(o => o.GetComponent<Plane>() || o.GetComponent<Rocket>()));
        foreach (var (o, at) in first.Select(p => (p.Key, p.Value)).Where(p => p.Key.gameObject.activeSelf))
        {
            Vector2 middle = new Vector2(0, 10);
            // The first position must lie outside a box around the middle (0, 10), past x 8 on
            // either side or more than 12 above or below; (9, 3) passes on x.
            Assert.True(Mathf.Abs(at.x) > 8 || Mathf.Abs(at.y - middle.y) > 12, o.name + " comes in from an edge");
            // A positive dot product means it moved toward the middle: from (9, 10) to (8, 10) the
            // move (-1, 0) dotted with (-9, 0) gives 9.
            Assert.True(Vector2.Dot((Vector2)o.transform.position - at, middle - at) > 0, o.name + " heads across");
        }

        // Spawning stopped and obstacles removed, so only the test's plane can hit the critter.
        foreach (SpawnPhase p in s.Root.GetComponentInChildren<ObstacleSpawner>().spawnPhases) p.maxClouds = p.maxLoons = p.maxRocketsPlanes = p.maxSpecialLoons = 0;
        ObstacleController.DestroyAll();
        int side = 1;
        GameObject plane = null;
        // Up to 10 tries, each placing a plane 1 unit from the critter on the side of the wall it
        // is nearer and recycling the last one, until the critter is stunned.
        for (int i = 0; i < 10 && CubeController.CurrentState != CubeController.State.Stunned; i++)
        {
            Keep(s, 0.3f);
            if (plane != null) plane.Recycle();
            side = s.Cube.transform.position.x > 0 ? 1 : -1;
            plane = s.PlanePrefab.Spawn(s.Cube.transform.position + new Vector3(side, 0, 0), Quaternion.identity);
            Host.Run(0.05f);
        }
        Host.Run(0.15f);
        // Thrown away from the plane means an x velocity opposite to side: with side 1, a velocity
        // of -3 gives -3.
        Assert.True(s.Cube.GetComponent<Rigidbody2D>().velocity.x * side < 0, "thrown away from the plane");
        Host.Run(1);
        Assert.True(ObjectiveManager.instance.SlotThreeComplete, "survived a plane crash");

        // An object tagged Hazard with a collider, put on the critter, is expected to end the
        // game.
        var hazard = new GameObject("Hazard", typeof(BoxCollider2D)) { tag = "Hazard" };
        hazard.transform.position = s.Cube.transform.position;
        Host.Run(0.05f);
        Assert.Equal(CubeController.State.Gameover, CubeController.CurrentState);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void ABalloonHitFromAboveThrowsUpSquashesAndDropsItsCoin()
    {
        MainScene s = Game(obstacles: true);
        // Only balloons, up to three, a second apart.
        foreach (SpawnPhase p in s.Root.GetComponentInChildren<ObstacleSpawner>().spawnPhases) { p.maxClouds = p.maxRocketsPlanes = p.maxSpecialLoons = 0; p.maxLoons = 3; p.loonsWaitTime = 1; }
        // Balloons rise from below the world, each that has a coin with its own, still there a moment after it appears.
        var carries = new System.Collections.Generic.Dictionary<Balloon, Collectible>();
        // Up to 600 steps or until six balloons are seen; each balloon's coin is recorded when it
        // is first seen.
        for (int f = 0; f < 600 && carries.Count < 6; f++)
        {
            Keep(s, 0.05f);
            foreach (Balloon b in UnityEngine.Object.FindObjectsOfType<Balloon>())
                if (!carries.ContainsKey(b)) carries[b] = b.transform.GetChild(4).GetComponentInChildren<Collectible>();
        }
        // ReferenceEquals tests the reference itself rather than Unity's ==, which also treats
        // destroyed objects as null, so a coin destroyed later still counts as carried.
        Assert.All(carries, p => Assert.Equal(p.Key.hasCoin, !ReferenceEquals(p.Value, null)));
        // No two balloons share one coin object.
        Assert.Equal(carries.Count(p => p.Key.hasCoin), carries.Values.Where(c => !ReferenceEquals(c, null)).Distinct().Count());

        // Unity's bool conversion is false for destroyed objects, so this is the last balloon seen
        // that still exists and whose coin still exists.
        Balloon loon = carries.Keys.Last(b => b && carries[b]);
        Rigidbody2D coin = loon.transform.GetChild(4).GetComponentInChildren<Rigidbody2D>();
        // Each try taps and puts the balloon 1 unit under the critter, up to 40 times, until the
        // landing stuns it.
        for (int i = 0; i < 40 && CubeController.CurrentState != CubeController.State.Stunned; i++)
        {
            Fresh.Tap(0.1f);
            loon.transform.position = s.Cube.transform.position - new Vector3(0, 1f, 0);
            Host.Run(0.05f);
        }
        Host.Run(0.1f);
        Assert.True(s.Cube.GetComponent<Rigidbody2D>().velocity.y > 0, "thrown up");
        Assert.True(loon.transform.localScale.y < 1 && loon.transform.localScale.x > 1, "squashed flat");
        // A coin no longer kinematic is left to physics and falls.
        Assert.False(coin.isKinematic, "its coin drops");

        // A balloon with a rope of six points, enabled again from the pool, draws it to its last node.
        GameObject end = new GameObject("RopeNode5"); end.transform.position = Vector3.one;
        // Two more nodes make six, the last at (1, 1, 1).
        loon.ropeNodes = loon.ropeNodes.Append(new GameObject("RopeNode4")).Append(end).ToArray();
        loon.noOfRopePoints = 6;
        loon.gameObject.SetActive(false);
        loon.gameObject.SetActive(true);
        Host.Run(0.1f);
        // Index 5 is the last of the six points.
        Assert.Equal(end.transform.position, loon.ropeRenderer.GetPosition(5));
    }

    [Fact]
    public void ACloudTouchedByAHazardVanishes()
    {
        MainScene s = Game();
        // No obstacle spawning in Game(), so the cloud and the rocket placed on the same point at
        // y 8 meet alone; every Cloud under it is expected to shrink to zero scale.
        GameObject cloud = s.CloudPrefab.Spawn(new Vector3(0, 8, 0), Quaternion.identity);
        Host.Run(0.1f);
        s.RocketPrefab.Spawn(new Vector3(0, 8, 0), Quaternion.identity);
        Host.Run(0.3f);
        Assert.All(cloud.GetComponentsInChildren<Cloud>(), c => Assert.Equal(Vector3.zero, c.transform.localScale));
    }

    [Fact]
    public void TheFirstPlayRunsTheTutorialOnce()
    {
        // A new install with prefs cleared, so the first Play is expected to start the tutorial.
        MainScene s = Fresh.Scene(3);
        Fresh.Click("Play");
        Assert.Equal(GameController.State.Tutorial, GameController.CurrentState);
        Fresh.Tap(1.2f);
        // Pregame screens 1 to 4 must each appear within 4 s, then stay 0.6 s before a tap.
        for (int n = 1; n <= 4; n++)
        {
            GameObject screen = s.Gui.pregameScreens[n];
            for (int i = 0; i < 40 && !screen.activeSelf; i++) Host.Run(0.1f);
            Assert.True(screen.activeSelf, "tutorial screen " + n);
            Host.Run(0.6f);
            Fresh.Tap(0.2f);
        }
        Keep(s, 3);
        Assert.False(GameController.PlayingTutorial);
        // The finished tutorial is stored in playTutorial, which the restart below needs for Play
        // to go straight to gameplay.
        Assert.Equal(1, PlayerPrefs.GetInt("playTutorial"));
        for (int i = 0; i < 40 && GameController.CurrentState != GameController.State.Menu; i++) Host.Run(0.5f);
        Host.Run(1);
        Fresh.Click("Tutorial");
        Assert.Equal(GameController.State.Tutorial, GameController.CurrentState);
        // A restart on the saved prefs.
        Application.Quit();
        Fresh.Start(3);
        Fresh.Click("Play");
        Assert.Equal(GameController.State.Gameplay, GameController.CurrentState);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void PauseStopsTimeAndShowsTheObjectivesDone()
    {
        MainScene s = Game();
        // Three coins in three jumps are expected to complete slot one.
        for (int i = 0; i < 3; i++) { Coin(s); Fresh.Tap(0.3f); }
        Assert.True(ObjectiveManager.instance.SlotOneComplete, "score of 5");
        // Click runs 0.5 s after the press, with time already stopped.
        Fresh.Click("Pause");
        Vector3 at = s.Cube.transform.position;
        Host.Run(0.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(AudioManager.instance.musicSource.isPlaying, "the music pauses");
        Assert.Equal(at, s.Cube.transform.position);
        Assert.True(s.Gui.objectiveScreen.activeSelf);
        ObjectiveScreen os = s.Gui.objectiveScreen.GetComponent<ObjectiveScreen>();
        // Slot one, done, shows its checkmark at full scale; slot two, not done, stays at zero.
        Assert.Equal(Vector3.one, os.checkmarkOne.localScale);
        Assert.Equal(Vector3.zero, os.checkmarkTwo.localScale);
        Fresh.Click("Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.True(AudioManager.instance.musicSource.isPlaying);
        Assert.False(s.Gui.objectiveScreen.activeSelf);
        // The critter moves again in the 0.5 s the Click runs after resuming.
        Assert.NotEqual(at, s.Cube.transform.position);
    }

    [Fact]
    public void GameOverReportsTheGameAndTotalsOutliveAQuit()
    {
        MainScene s = Game();
        Coin(s);
        Fresh.Tap(0.4f);
        Coin(s);
        // Printed captures the console while the game runs out, up to 10 s; score 3 and 2 jumps
        // come from the two coins, Game's tap and the one tap here.
        string shown = Fresh.Printed(() => { for (int i = 0; i < 20 && GameController.CurrentState != GameController.State.Menu; i++) Host.Run(0.5f); });
        Assert.Contains("Analytics event gameOver: score = 3, coins collected = 2, no of jumps = 2,", shown);
        Assert.Contains("highest combo = 2,", shown);
        Assert.Contains("game no = 1", shown);
        // After the restart the totals come from prefs: one game, 2 coins, 2 jumps.
        Application.Quit();
        s = Fresh.Start(3);
        Assert.Equal(1, Stats.TotalGamesPlayed);
        Assert.Equal(2, Stats.TotalCoinsCollected);
        Assert.Equal(2, Stats.TotalJumps);
        Assert.True(Stats.TotalTimePlayed > 1);

        // Its scene loaded again: the new Stats alone counts a jump, and a bounce bonus outlives a quit.
        GameObject holder = UnityEngine.Object.FindObjectOfType<Stats>().gameObject;
        // DestroyImmediate removes the old Stats at once, so the one added to the same object is
        // the only instance.
        UnityEngine.Object.DestroyImmediate(holder.GetComponent<Stats>());
        holder.AddComponent<Stats>();
        Fresh.Click("Play");
        Fresh.Tap(0.2f);
        // The 2 jumps from the first game plus this tap, counted once.
        Assert.Equal(3, Stats.TotalJumps);
        s.BalloonPrefab.Spawn(s.Cube.transform.position - new Vector3(0, 1f, 0), Quaternion.identity);
        Host.Run(0.05f);
        Coin(s);
        // A quit without waiting for game over, so the bonus must already be saved for the restart
        // to find it.
        Application.Quit();
        Fresh.Start(1);
        Assert.Equal(1, Stats.TotalBalloonBonus);
    }
}
