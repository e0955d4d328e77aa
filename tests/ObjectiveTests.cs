/*
 * Plays short games as a returning player with chosen objective slots and checks how objectives
 * complete. A completed objective is stamped on the objective screen, replaced by the next one and
 * kept after quitting. Finishing the third unlocks and selects a character, and each objective
 * type completes from its own game figure. Playing saves the tutorial flag and slot indexes before
 * the scene starts, and Coins raises the score by spawning coins at the critter one at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ObjectiveTests
{
    /// <summary>
    /// The search includes inactive objects, so screens not yet shown can be read. First throws
    /// when no Text matches both names, and R returns the matched text's parent RectTransform.
    /// </summary>
    static Text T(MainScene s, string parent, string name = "Text") =>
        s.Root.GetComponentsInChildren<Text>(true).First(t => t.name == name && t.transform.parent.name == parent);
    static RectTransform R(MainScene s, string name) => (RectTransform)T(s, name).transform.parent;
    /// <summary>
    /// The condition is checked before every 0.05 s step, so a condition already true costs no
    /// time. At the limit the helper returns without failing and leaves the caller's assertion to
    /// fail.
    /// </summary>
    static void Until(Func<bool> done, float limit = 30) { for (float t = 0; t < limit && !done(); t += 0.05f) Host.Run(0.05f); }

    // A returning player (tutorial done, the given slot indexes saved) starts a game with a tap.
    static MainScene Playing(int two = 0, int three = 0)
    {
        Fresh.Reset();
        PlayerPrefs.SetInt("playTutorial", 1); PlayerPrefs.SetInt("twoIndex", two); PlayerPrefs.SetInt("threeIndex", three);
        PlayerPrefs.Save();
        MainScene s = Fresh.Start(3);
        Fresh.Click("Play");
        Fresh.Tap(0.1f);
        return s;
    }
    /// <summary>
    /// Each coin gets 0.05 s to be collected before the next one spawns, so n coins make a score of
    /// n.
    /// </summary>
    static void Coins(MainScene s, int n) { for (int i = 0; i < n; i++) { s.CoinPrefab.Spawn(s.Cube.transform.position, Quaternion.identity); Host.Run(0.05f); } }
    static MainScene PlayAScoreOfFive(int two = 0, int three = 0) { MainScene s = Playing(two, three); Coins(s, 5); return s; }

    [Fact]
    public void J6_ACompletedScoreObjectiveIsStampedAndReplacedAndKept()
    {
        MainScene s = PlayAScoreOfFive();
        RectTransform banner = (RectTransform)T(s, "ObjectiveBanner", "BannerText").transform.parent;
        // The banner drops below −100 within a second of the score being reached.
        Until(() => banner.anchoredPosition.y < -100, 1);
        Assert.Equal("GET A SCORE OF 5", T(s, "ObjectiveBanner", "BannerText").text);
        Assert.True(ObjectiveManager.instance.SlotOneComplete);
        Until(() => NewGUI.currentState == NewGUI.State.ObjectiveScreen);
        Assert.Equal("GET A SCORE OF 5", T(s, "ObjOne").text);
        Until(() => R(s, "ObjOne").anchoredPosition.x > 300, 5);
        // Once the completed objective has slid out past 300, its check mark is scaled between 1
        // and 1.2.
        Assert.InRange(R(s, "ObjOne").Find("CheckOne").localScale.x, 1, 1.2f);
        Assert.Equal("JUMP 30 TIMES", T(s, "NextObjOne").text);
        Assert.True(R(s, "NextObjOne").anchoredPosition.x > -720);
        Assert.Matches("^[0-2] MORE TO UNLOCK A NEW CHARACTER!$", T(s, "ObjectiveScreen", "ObjectiveCharacterText").text);
        Host.Run(2);
        Fresh.Tap();
        Until(() => NewGUI.currentState == NewGUI.State.MainMenu, 3);
        Assert.Equal(0, Host.Errors);
        Application.Quit();
        Fresh.Start(3);
        // After quitting and restarting, slot 1 holds the replacement objective, so the change was
        // saved.
        Assert.Equal("JUMP 30 TIMES", ObjectiveManager.instance.GetObjective(1).GetDescription());
    }

    [Fact]
    public void J7_TheThirdObjectiveUnlocksAndSelectsTheObjectiveCritter()
    {
        var achievements = ((UnityEngine.SocialPlatforms.Local)GooglePlayGames.PlayGamesPlatform.Instance).Achievements;
        achievements.Clear();
        // With both saved slot indexes at 1, a score of five is enough to reach the character
        // unlock.
        MainScene s = PlayAScoreOfFive(1, 1);
        Until(() => NewGUI.currentState == NewGUI.State.ObjectiveScreen);
        Host.Run(2);
        Assert.Equal(100, achievements["achievement.critter"]);
        Fresh.Tap();
        Until(() => NewGUI.currentState == NewGUI.State.ObjectiveCharacterAnimation, 3);
        Assert.Equal("unlocked\nStar!", T(s, "ObjectiveCharacter", "UnlockText").text);
        Transform spinning = s.Gui.objectiveCharacterObject.transform.GetChild(1);
        Host.Run(0.5f);
        Assert.StartsWith("Star", spinning.name);
        // After 0.5 s the second child of the display object carries the unlocked name and a
        // non-zero y rotation, so it is turning.
        Assert.NotEqual(0, spinning.localEulerAngles.y, 1);
        Until(() => NewGUI.currentState == NewGUI.State.MainMenu, 5);
        Assert.Equal("Star", s.Selector.GetSelectedCharacter().name);
        Assert.StartsWith("Star", s.Cube.currentCharacter.name);
        Assert.Equal(0, Host.Errors);
        Application.Quit();
        s = Fresh.Start(3);
        Assert.Contains(s.Selector.GetUnlockedCharacters(), c => c.name == "Star");
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
    }

    [Fact]
    public void EachObjectiveKindIsCompletedByItsOwnFigure()
    {
        MainScene s = Playing();
        // One objective of each type needs a figure of 2, and none is complete at the start of a
        // game.
        IObjective[] all = Enum.GetValues<ObjectiveType>().Select(t => new ObjectiveInfo { type = t, value = 2 }.GetObjective()).ToArray();
        Assert.DoesNotContain(all, o => o.CheckCompletion());
        Coins(s, 2);
        GameStats g = Stats.instance.GetCurrentStats();
        g.noOfJumps = g.noOfLongJumps = g.noOfBounces = g.noOfBounceBonuses = 2;
        // The counters are set directly on the current stats, and the game time of 2.5 s is just
        // over 2.
        g.gameTime = 2.5f;
        IObjective crash = all[(int)ObjectiveType.planeCrashes];
        UnityEngine.Object.Instantiate(s.PlanePrefab, s.Cube.transform.position, Quaternion.identity);
        Until(() => s.Cube.PlaneHit, 1);
        // A plane crash counts only once the hit is over: completion is false while PlaneHit holds
        // and true after it clears.
        Assert.False(crash.CheckCompletion());
        Until(() => !s.Cube.PlaneHit, 3);
        Assert.All(all, o => Assert.True(o.CheckCompletion(), o.GetDescription()));
    }
}
