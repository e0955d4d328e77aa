/*
 * Checks start-up from the logo to the main menu with an empty score, and a played run that
 * scores, stores the high score and shows it again after a quit and restart. Shown reads the text
 * of a named Text, inactive ones included.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    public static string Shown(MainScene s, string name) =>
        s.Root.GetComponentsInChildren<Text>(true).First(t => t.name == name).text;

    [Fact]
    public void StartUpEndsTheLogoAndShowsTheMenu()
    {
        MainScene s = Fresh.Scene(1);
        Assert.Equal(NewGUI.State.Logo, NewGUI.currentState);
        // The logo state must give way to the main menu within 2.5 s of game time.
        Host.Run(2.5f);
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Assert.Equal(GameController.State.Menu, GameController.CurrentState);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("0/100", Shown(s, "Coins"));
        Assert.Equal("0", Shown(s, "HighScore"));
        Assert.StartsWith("Fluffy", s.Cube.currentCharacter.name);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void APlayedGameScoresAndReturnsToTheMenu()
    {
        Fresh.Reset();
        PlayerPrefs.SetInt("playTutorial", 1);
        PlayerPrefs.Save();
        MainScene s = Fresh.Start(3);
        float farthest = 0;
        Collectible.e_Collected += at => farthest = Mathf.Max(farthest, Vector2.Distance(at, s.Cube.transform.position));
        Fresh.Click("Play");
        Assert.Equal(GameController.State.Gameplay, GameController.CurrentState);
        Fresh.Tap();
        Vector3 start = s.Cube.transform.position;
        Fresh.Tap(0.1f);
        Assert.True(s.Cube.transform.position.y > start.y, "the critter jumps");
        s.CoinPrefab.Spawn(s.Cube.transform.position + new Vector3(0, 1, 0), Quaternion.identity);
        for (int i = 0; i < 3; i++) // a plane's barrage, far from the critter
        {
            // The three rigid coins appear on successive frames at an offset of (6, 6), about 8.5
            // units away, so none of them may count toward the score.
            s.RigidCoinPrefab.Spawn(s.Cube.transform.position + new Vector3(6, 6, 0), Quaternion.identity);
            Host.Frame(1 / 60f);
        }
        Host.Run(0.5f);
        Assert.True(Score.CurrentScore >= 1);
        Fresh.ToMenu();
        Host.Run(2);
        Assert.True(farthest < 2, "a coin scored " + farthest + " units from the critter");
        Assert.Equal(Score.CurrentScore, Score.HighScore);
        // The coin count must equal the run's score, so each point comes from exactly one
        // collected coin.
        Assert.Equal(Score.CurrentScore, CoinsCollected.Count);
        Assert.Equal(0, Host.Errors);
        Application.Quit();
        // Starting again after Quit checks that the high score was kept and is shown as text.
        s = Fresh.Start(3);
        Assert.Equal(Score.HighScore.ToString(), Shown(s, "HighScore"));
        Assert.True(Score.HighScore >= 1);
    }
}
