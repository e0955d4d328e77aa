/*
 * Tests of choosing and unlocking critters from the main menu. Menu prepares prefs for a player
 * past the tutorial and starts the scene. Hovered scrolls the selector to a critter and reads its
 * name. The tests press buttons by name through Fresh.Click and step time with Host.Run. A restart
 * is Application.Quit then Fresh.Start, which restores the game's statics but reloads the saved
 * prefs, so any choice checked after it must have been written to prefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CritterTests
{
    /// <summary>
    /// The Spike key is the string Unity's GameObject.ToString gives for an object named Spike. The
    /// prefs are saved because Fresh.Start calls PlayerPrefs.Reload before building the scene, then
    /// runs 3 s of frames.
    /// </summary>
    static MainScene Menu(int coins, bool spike = false)
    {
        Fresh.Reset();
        PlayerPrefs.SetInt("playTutorial", 1);
        PlayerPrefs.SetInt("coinsCollected", coins);
        PlayerPrefs.SetInt("Spike (UnityEngine.GameObject)", spike ? 1 : 0);
        PlayerPrefs.Save();
        return Fresh.Start(3);
    }

    /// <summary>
    /// Moves the scroll content on x and waits 0.3 s for the selector to update its name text; in
    /// these tests x 0 shows Puff, -200 Star, 200 Spike and -400 Goldie.
    /// </summary>
    static string Hovered(MainScene s, float x)
    {
        s.Selector.scroll.content.anchoredPosition = new Vector2(x, 0);
        Host.Run(0.3f);
        return s.Selector.nameText.text;
    }

    [Fact]
    public void J8_SelectingAScrolledCritterAppliesAndKeepsIt()
    {
        // No coins and Spike already owned, so Puff is expected to show as locked for purchase and
        // Star as locked behind objectives.
        MainScene s = Menu(0, true);
        Fresh.Click("CharacterSelect");
        Assert.Equal("Puff", Hovered(s, 0));
        Assert.Equal("PURCHASE", s.Selector.characterLockedButton.GetComponent<Text>().text);
        Assert.Equal(Color.black, s.Selector.GetComponentsInChildren<Renderer>().First(r => r.transform.parent.name == "Puff").material.color);
        Assert.Equal("Star", Hovered(s, -200));
        Assert.Equal("0/3 OBJECTIVES COMPLETED", s.Selector.objectivesNeededButton.text);
        Assert.Equal("Spike", Hovered(s, 200));
        // Colouring Spike red lets the check after Select show that its colour is carried into the
        // game's cloud material.
        s.Selector.GetComponentsInChildren<Attributes>().First(a => a.name == "Spike").cloudMaterialCustomColour = Color.red;
        Fresh.Click("Select");
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Assert.Equal(Color.red, s.Game.cloudMaterial[0].color);
        // The Spike still chosen after this restart must have come from the saved prefs.
        Application.Quit();
        PlayerPrefs.SetInt("Star (UnityEngine.GameObject)", 1); // an objective critter, unlocked
        PlayerPrefs.Save();
        s = Fresh.Start(3);
        Assert.Equal("Spike(Clone)", s.Cube.currentCharacter.name);
        Fresh.Click("CharacterSelect");
        Assert.Equal("Star", Hovered(s, -200));
        Fresh.Click("Select");
        Application.Quit();
        s = Fresh.Start(3);
        Assert.Equal("Star(Clone)", s.Cube.currentCharacter.name);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J9_TheClawUnlocksCagedCrittersUntilCoinsRunOut()
    {
        MainScene s = Menu(200);
        Assert.NotEqual(Color.white, CoinsCollected.instance.backgroundImage.color);
        var unlocker = s.Root.GetComponentInChildren<CharacterUnlocker>(true);
        Fresh.Click("CharacterUnlock");
        // Each unlock is expected to cost 100 coins: 200 becomes 100 here, and the second unlock
        // below spends the rest and returns to the main menu.
        Fresh.Click("Unlock", 3);
        Assert.Equal(100, CoinsCollected.Count);
        Assert.NotNull(unlocker.clawTransform.GetChild(0).FindChild("Cage(Clone)"));
        Host.Run(2);
        Assert.Contains(s.Gui.GetComponentsInChildren<Text>(), t => t.text == "UNLOCKED " + s.Selector.GetSelectedCharacter().name + "!");
        Assert.Equal(NewGUI.State.CharacterUnlock, NewGUI.currentState);
        Host.Run(2.5f);
        Fresh.Click("Unlock", 8);
        Assert.Equal(0, CoinsCollected.Count);
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J10_TheScratchCardRevealsARandomCritter()
    {
        MainScene s = Menu(150);
        var card = s.Root.GetComponentInChildren<NewCharacterUnlock>(true);
        Fresh.Click("CharacterUnlock");
        Assert.Equal("100 COINS", card.priceText.text);
        // No wait after this click, so the sound checked is the one set on the click's own frame;
        // 150 coins less the 100 price leaves the 50 asserted below.
        Fresh.Click("Scratch", 0);
        Assert.Equal(AudioManager.instance.critterCardUp, AudioManager.instance.SFXSource.clip);
        Host.Run(1);
        Assert.False(card.buttons.Any(b => b.activeSelf), "the buttons wait for the card");
        Assert.Equal(NewGUI.State.CharacterUnlock, NewGUI.currentState);
        Assert.Equal(s.Selector.GetSelectedCharacter().name, card.nameText.text);
        Assert.Equal(Vector2.zero, card.nameText.rectTransform.anchoredPosition);
        Assert.Equal(50, CoinsCollected.Count);
        Host.Run(1.5f);
        Assert.Equal(NewGUI.State.MainMenu, NewGUI.currentState);
        Assert.All(card.scratchCard.GetComponentsInChildren<ParticleSystem>(true), p => Assert.True(p.emittedCount > 0, p.name + " emitted"));
        Assert.Equal(0, Host.Errors);
    }

    [Fact]
    public void J11_ThePremiumCritterUnlocksOnlyWhenPaid()
    {
        MainScene s = Menu(150);
        Fresh.Click("CharacterSelect");
        Assert.Equal("Goldie", Hovered(s, -400));
        Assert.All(s.Selector.GetComponentsInChildren<Renderer>().Where(r => r.transform.parent.name == "Goldie"), r => Assert.Equal(Color.black, r.material.color));
        Fresh.Click("Locked");
        Fresh.Click("Back");
        Fresh.Click("RestoreTransactions");
        Assert.False(CharacterSelector.PremiumCharacterPurchased);
        Assert.Equal(150, CoinsCollected.Count);
        // The restore left coins and the premium flag untouched; a completed purchase is then
        // expected to select Goldie, set coinDoubler and lower CoinsNeeded to 50.
        Unibiller.purchaseComplete(new Unibill.PurchasableItem("id"));
        Assert.Equal("Goldie", s.Selector.GetSelectedCharacter().name);
        Assert.Equal(1, PlayerPrefs.GetInt("coinDoubler"));
        Assert.Equal(50, CoinsCollected.CoinsNeeded);
        Fresh.Click("CharacterUnlock");
        Assert.True(s.Root.GetComponentInChildren<CharacterUnlocker>().moneyCat.activeSelf);
        Assert.Equal(0, Host.Errors);
    }
}
