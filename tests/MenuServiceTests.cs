/*
 * Plays the menu scene as a returning player and checks the services around the main menu. These
 * are the free gift with its countdown and notifications, the ad reward, sound and screen
 * settings, leaderboards and achievements, share links, recording and brand gifts. Menu resets
 * state, marks the tutorial as done and starts the scene, and PlayGame runs one game from Play
 * back to the menu. Many checks read static members such as NewGUI.currentState and
 * CoinsCollected.Count, which is why each test calls Menu before playing.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuServiceTests
{
    // A returning player who did the tutorial, in the menu.
    static MainScene Menu()
    {
        Fresh.Reset();
        PlayerPrefs.SetInt("playTutorial", 1);
        // The preference is saved before Fresh.Start so that the scene finds it as it starts.
        PlayerPrefs.Save();
        return Fresh.Start(3);
    }
    // One game from Play to the main menu: the critter falls to its death.
    static void PlayGame()
    {
        Fresh.Click("Play");
        Fresh.Tap();
        Fresh.ToMenu();
        // The extra second lets the menu settle before the caller's checks.
        Host.Run(1);
    }
    // Every source that plays is heard at that volume.
    static void AllVolumes(float v) => Assert.All(UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying), a => Assert.Equal(v, a.volume));

    /// <summary>
    /// Claiming the first free gift adds 25 coins through the gift animation and removes its panel.
    /// The next gift is then just under ten minutes away, with notifications scheduled on pause and
    /// quit, and ReadyGiftNow brings the panel back.
    /// </summary>
    [Fact]
    public void J12_FreeGiftAfterTheFirstGameAddsCoinsAndSchedulesTheNext()
    {
        MainScene s = Menu();
        Notifications.instance.adProbability = 0; // no ad offered in place of the countdown
        Assert.False(Notifications.instance.giftShown);
        PlayGame();
        Assert.True(Notifications.instance.giftShown);
        // A panel at y 0 is on screen; after claiming it sits at −300, out of view.
        Assert.Equal(0, s.Gui.giftRects[1].anchoredPosition.y, 0);
        int coins = CoinsCollected.Count;
        Fresh.Click("ClaimGift", 0.2f);
        Assert.Equal(NewGUI.State.GiftAnimation, NewGUI.currentState);
        Assert.Equal("+25 COINS!", StartTests.Shown(s, "Bonus"));
        Host.Run(4);
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Assert.Equal(coins + 25, CoinsCollected.Count);
        Assert.Equal(-300, s.Gui.giftRects[1].anchoredPosition.y, 0); // the claimed gift's panel goes
        PlayGame();
        string countdown = StartTests.Shown(s, "CountdownText");
        // A countdown starting at 00:09 means the next gift is under ten minutes away right after
        // the second game.
        Assert.StartsWith("NEXT GIFT IN: 00:09:", countdown);
        System.Threading.Thread.Sleep(1100); // the gift time is on the device's clock
        Host.Run(1.1f);
        Assert.NotEqual(countdown, StartTests.Shown(s, "CountdownText"));
        Host.Pause(true);
        // Pausing schedules two notifications, the gift one with ID 1 nine to ten minutes ahead.
        // Resuming clears them, and quitting schedules both again.
        Assert.Equal(2, ELANManager.Scheduled.Count);
        Assert.InRange((ELANManager.Scheduled.Single(n => n.ID == 1).fireDate - DateTime.Now).TotalMinutes, 9, 10);
        Host.Pause(false);
        Assert.Empty(ELANManager.Scheduled);
        Application.Quit();
        Assert.Equal(2, ELANManager.Scheduled.Count);
        Notifications.instance.ReadyGiftNow(); // the countdown runs out in the menu: the gift shows
        Host.Run(2);
        Assert.Equal(0, s.Gui.giftRects[1].anchoredPosition.y, 0);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// The ad reward is added through the same gift animation, and afterwards the offer can no
    /// longer be clicked.
    /// </summary>
    [Fact]
    public void J13_AWatchedAdGivesTheAdReward()
    {
        MainScene s = Menu();
        Notifications.instance.adProbability = 1; // the offer shows when the menu comes back
        PlayGame();
        int coins = CoinsCollected.Count;
        Fresh.Click("WatchAd", 0.2f);
        Assert.Equal(NewGUI.State.GiftAnimation, NewGUI.currentState);
        Assert.Equal("+" + AdHandler.AdReward + " COINS!", StartTests.Shown(s, "Bonus"));
        Host.Run(4);
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Assert.True(AdHandler.AdReward > 0);
        Assert.Equal(coins + AdHandler.AdReward, CoinsCollected.Count);
        // UIHost.Click returns false when no clickable button with that name exists.
        Assert.False(UnityEngine.UI.UIHost.Click("WatchAd"), "the offer is gone");
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J15_SoundIsKeptScreensSwitchTraysSlideAndTheMenuTutorialEnds()
    {
        MainScene s = Menu();
        Fresh.Click("Sound");
        AllVolumes(0);
        // Restarting after quitting shows the sound setting is stored: sound starts off, the
        // toggle is unticked and the playing sources stay silent.
        Application.Quit();
        s = Fresh.Start(3);
        Assert.False(Settings.SoundOn);
        Assert.False(s.Gui.soundsToggles[1].isOn);
        AllVolumes(0);
        Fresh.Click("Sound");
        AllVolumes(1);
        int width = Screen.width;
        new GameObject("Settings").AddComponent<Settings>(); // its scene loaded again
        // A second Settings component must leave the screen width unchanged.
        Assert.Equal(width, Screen.width);
        Fresh.Click("Credits");
        Assert.Equal(NewGUI.State.Credits, NewGUI.currentState);
        Fresh.Click("Back");
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        RectTransform icons = s.Gui.settingsTrays[1].icons;
        // The settings tray rests 300 up, and the 1 passed with the click gives it time to slide
        // down to 0.
        Assert.Equal(300, icons.anchoredPosition.y);
        Fresh.Click("Settings", 1);
        Assert.InRange(icons.anchoredPosition.y, 0, 1);
        Fresh.Click("MenuTutorial");
        Assert.Equal(GameController.State.MenuTutorial, GameController.CurrentState);
        Assert.True(NewGUI.highlighting);
        // A tap during the menu tutorial ends it and returns both state machines to the menu.
        Fresh.Tap();
        Assert.Equal(GameController.State.Menu, GameController.CurrentState);
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Fresh.Click("MenuTutorial");
        Fresh.Click("Play"); // a Play pressed during the menu tutorial starts the game
        Assert.Equal(GameController.State.Gameplay, GameController.CurrentState);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// After one game the score and the first-game achievement are reported, and each board prints
    /// them when it is opened.
    /// </summary>
    [Fact]
    public void J16_BoardsShowAndEachGameIsReported()
    {
        var gp = GooglePlayGames.PlayGamesPlatform.Instance;
        // The platform Instance is shared, so its scores and achievements are cleared before this
        // game's reports arrive.
        gp.Scores.Clear(); gp.Achievements.Clear();
        Menu();
        PlayGame();
        Assert.Equal(Score.CurrentScore, gp.Scores["leaderboard.highscore"]);
        Assert.Equal(100, gp.Achievements["achievement.firstgame"]);
        string shown = Fresh.Printed(() => { Fresh.Click("Leaderboards"); Fresh.Click("Achievements"); });
        Assert.Contains("leaderboard.highscore: Local Player " + Score.CurrentScore, shown);
        Assert.Contains("achievement.firstgame: unlocked", shown);
    }

    /// <summary>
    /// The score goes into the shared text percent-escaped: a space becomes %20 and # becomes %23.
    /// </summary>
    [Fact]
    public void J17_SharingOpensTheAddressesWithTheScoreEscaped()
    {
        Menu();
        PlayGame();
        string opened = Fresh.Printed(() =>
        {
            foreach (string button in new[] { "Twitter", "Facebook", "Credits", "Ed", "Dan", "Greg", "James", "Shed" }) Fresh.Click(button);
        });
        Assert.Contains("tweet?text=I%20just%20got%20a%20score%20of%20" + Score.CurrentScore + "%20in%20%23CloudCritters&lang=en", opened);
        Assert.Contains("&description=I%20got%20a%20score%20of%20" + Score.CurrentScore + "%20in%20%23CloudCritters.%20Think", opened);
        Assert.Equal(6, opened.Split("[OpenURL] http://twitter.com/").Length - 1);
    }

    /// <summary>
    /// Recording controls appear only while Everyplay reports ready. A recording started in the
    /// menu covers the whole game and can then be replayed.
    /// </summary>
    [Fact]
    public void J18_AGameIsRecordedAndReplayed()
    {
        MainScene s = Menu();
        Assert.False(s.Gui.everyplayObjects[1].activeSelf);
        Everyplay.HostReportReady(true);
        Assert.True(s.Gui.everyplayObjects[1].activeSelf);
        Fresh.Click("Record");
        string game = Fresh.Printed(PlayGame);
        Assert.Contains("recording started", game);
        Assert.Contains("recording stopped", game);
        Assert.False(Everyplay.IsRecording());
        Assert.Contains("playing the last recording", Fresh.Printed(() => Fresh.Click("Replay")));
        Everyplay.HostReportReady(false);
        Assert.False(s.Gui.everyplayObjects[1].activeSelf);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// A brand gift delivered before a reward appears after the chest animation, and the vault
    /// highlight appears only after the first brand gift is closed.
    /// </summary>
    [Fact]
    public void J22_ABrandGiftOpensAfterTheChestAndTheVaultIsHighlightedOnce()
    {
        MainScene s = Menu();
        Notifications.instance.adProbability = 1;
        PlayGame(); // the free gift and the ad offer show
        giftgamingSDK.giftgaming.HostDeliverGift("GIFT1");
        // The 4 s run after the click lets the chest animation finish before the gift appears.
        Fresh.Click("ClaimGift", 4);
        Assert.True(ggGifts.Showing);
        Fresh.Click("CharacterSelect");
        // While the gift is showing, the character select button leaves the menu state unchanged.
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        GUI.HostClick("Close");
        Host.Run(0.5f);
        Assert.False(ggGifts.Showing);
        Assert.True(NewGUI.highlighting);
        // Closing the first brand gift highlights the vault with its instruction text, and a tap
        // clears it.
        Assert.Equal(s.Gui.ggVaultIntructionText, StartTests.Shown(s, "HighlightText"));
        Fresh.Tap();
        Assert.False(NewGUI.highlighting);
        giftgamingSDK.giftgaming.HostDeliverGift("GIFT2");
        Fresh.Click("WatchAd", 4);
        Assert.True(ggGifts.Showing);
        GUI.HostClick("Close");
        Host.Run(0.5f);
        // The second brand gift closes with no highlight, so the highlight is shown only once.
        Assert.False(NewGUI.highlighting);
        Assert.Equal(0, Host.Errors);
    }
}
