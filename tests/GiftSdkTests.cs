/*
 * Drives the giftgaming SDK sample components and the Android bridge classes one simulated frame
 * at a time, and asserts on the text they print. Each test starts with Fresh.Reset and builds its
 * GameObjects by hand. It then steps frames so that start-up and per-frame code runs before each
 * check. Fresh.Printed captures only the output of the action it wraps, so each assertion sees the
 * text of one frame or call. Each test ends by requiring Host.Errors to be zero, so an error
 * recorded during the run fails it.
 */
using System;
using System.IO;
using giftgamingSDK;
using UnityEngine;
using Xunit;

public class GiftSdkTests
{

    /// <summary>
    /// Advances the host by one frame at 60 frames a second, about 0.0167 s; the 60f literal
    /// matters, since integer 1 / 60 would be 0 and time would never move.
    /// </summary>
    static void Frame() => Host.Frame(1 / 60f);

    /// <summary>
    /// Walks the vault and gift-icon buttons. The player registers on the first frame and the vault
    /// opens and closes. The gift icon does nothing until a gift is delivered, and clicking it then
    /// uses up that gift.
    /// </summary>
    [Fact]
    public void SampleGiftsOpensTheVaultAndAReadyGift()
    {
        Fresh.Reset();
        var go = new GameObject("giftgaming");
        go.AddComponent<giftgaming>();
        var sample = go.AddComponent<SampleGifts>();
        // The texture names serve as the button labels that GUI.HostClick looks for, and as the
        // powerup name in the printed output.
        sample.sampleGiftIcon = new Texture2D(8, 8) { name = "GiftIcon" };
        sample.powerupIcons = new[] { new Texture2D(8, 8) { name = "Zapper" } };
        // Registration shows up in the first frame after the components are added, so it is
        // captured by wrapping Frame rather than the AddComponent calls.
        Assert.Contains("Player registered successfully", Fresh.Printed(Frame));
        Assert.Same(giftgaming.use.mainSkin, GUI.skin);
        // A click is acted on inside the following Frame, which is why every HostClick is followed
        // by a captured Frame carrying its result.
        GUI.HostClick("giftgaming® Vault");
        Assert.Contains("giftgaming Vault opened", Fresh.Printed(Frame));
        GUI.HostClick("Close");
        Assert.Contains("giftgaming Vault closed", Fresh.Printed(Frame));

        GUI.HostClick("GiftIcon");
        Assert.DoesNotContain("opened", Fresh.Printed(Frame)); // no icon while no gift is ready
        // Delivery prints Gift Ready during the call itself, without a frame being run.
        Assert.Contains("Gift Ready", Fresh.Printed(() => giftgaming.HostDeliverGift("SWEET_ZAPPER")));
        GUI.HostClick("GiftIcon");
        Assert.Contains("powerup icon Zapper", Fresh.Printed(Frame));
        // Showing the gift consumes it, so isGiftReady is already false straight after the frame
        // that showed it.
        Assert.False(giftgaming.isGiftReady());
        GUI.HostClick("Close");
        // The powerup is only applied when the gift window is closed, not when it is shown.
        Assert.Contains("Adding sweet zapper", Fresh.Printed(Frame));

        // A preferences gift prints both the preferences view and the powerup icon line in the
        // same frame's output.
        giftgaming.HostDeliverGift("PREFERENCES_GIFT");
        GUI.HostClick("GiftIcon");
        string shown = Fresh.Printed(Frame);
        Assert.Contains("Now showing Preferences", shown);
        Assert.Contains("powerup icon Zapper", shown);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Checks that translateToLanguage fills the SDK's texts and skin images only for English.
    /// Finnish leaves them null, English sets them, and German prints a notice while leaving the
    /// English texts in place.
    /// </summary>
    [Fact]
    public void SampleLocalisationFillsInEnglishOnly()
    {
        Fresh.Reset();
        var go = new GameObject("giftgaming");
        var sdk = go.AddComponent<giftgaming>();
        var sample = go.AddComponent<SampleLocalisation>();
        var badge = new Texture2D(8, 8); var geo = new Texture2D(8, 8);
        sample.localPassbookBadges = new[] { badge };
        sample.localGeoConsentImages = new[] { geo };
        try
        {
            // The system language is global, so the finally block restores English for later tests
            // even when an assertion throws.
            Application.systemLanguage = SystemLanguage.Finnish;
            Frame();
            // After a frame under Finnish, genderText is still unset.
            Assert.Null(sdk.ggLocalisation.genderText);
            Application.systemLanguage = SystemLanguage.English;
            sample.localGeoConsentImages = new Texture2D[0];
            // Presetting closeButtonText to x shows that the callback overwrites existing text
            // instead of only filling empty fields.
            sdk.ggLocalisation.closeButtonText = "x";
            // The callback is applied at registration: the assertions that follow run without
            // another frame.
            giftgaming.setTranslationCallback(sample.translateToLanguage);
            Assert.Equal("Gender", sdk.ggLocalisation.genderText);
            Assert.Equal("Close", sdk.ggLocalisation.closeButtonText);
            Assert.Equal(new[] { "Male", "Female" }, sdk.ggLocalisation.genders);
            // The first passbook badge becomes the normal background of the main skin's
            // AddToPassbook style.
            Assert.Same(badge, sdk.mainSkin.GetStyle("AddToPassbook").normal.background);
            Assert.Null(sdk.locationReminderHelp);
            Application.systemLanguage = SystemLanguage.German;
            // Registering again under German prints the untranslated notice, and genderText keeps
            // the English value from the earlier call.
            string said = Fresh.Printed(() => giftgaming.setTranslationCallback(sample.translateToLanguage));
            Assert.Contains("German Localisation which has not yet been translated", said);
            Assert.Equal("Gender", sdk.ggLocalisation.genderText);
        }
        finally { Application.systemLanguage = SystemLanguage.English; }
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Checks giftgamingInit's platform hooks on the Android path: toast and clipboard calls, the
    /// coupon cache file, and placing and removing a ZCaptureFixObject under each Canvas.
    /// </summary>
    [Fact]
    public void GiftgamingInitHooksReachThePlatform()
    {
        Fresh.Reset();
        var prefabs = new GameObject("Prefabs");
        // The prefab sits under an inactive root, and FindObjectsOfType skips inactive objects, so
        // the final empty check counts only the copies placed under canvases.
        prefabs.SetActive(false);
        var fix = new GameObject("CaptureFix", typeof(ZCaptureFixObject));
        fix.transform.SetParent(prefabs.transform, false);
        var go = new GameObject("giftgaming");
        go.AddComponent<giftgaming>().unity5CaptureFixObject = fix;
        var init = go.AddComponent<giftgamingInit>();
        var canvases = new[] { new GameObject("A", typeof(Canvas)), new GameObject("B", typeof(Canvas)) };
        // The platform line is printed during the first frame after the components are added.
        Assert.Contains("giftgaming: running on UNITY_ANDROID", Fresh.Printed(Frame));

        string device = Fresh.Printed(() => { init.showToast("hi"); init.copyToAndroidClipboard("CODE"); });
        Assert.Contains("AndroidToast.instance.showToast(\"hi\")", device);
        Assert.Contains("AndroidToast.instance.copyToClipboard(\"CODE\")", device);

        init.cacheCouponPass(new byte[] { 1, 2, 3 });
        // The bytes given to cacheCouponPass land unchanged in the file named by
        // getCouponCacheTarget.
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(giftgaming.use.getCouponCacheTarget()));

        // SendMessage calls the method by name on every component of go, so the component that
        // defines it runs without a typed reference.
        go.SendMessage("applyUnity5CaptureFix");
        foreach (var c in canvases)
            Assert.Single(c.GetComponentsInChildren<ZCaptureFixObject>());
        go.SendMessage("removeUnity5CaptureFix");
        // Destroy only takes effect at the end of a frame, so a frame must run before checking
        // that the copies are gone.
        Frame();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ZCaptureFixObject>());
        // Unity's overloaded != treats a destroyed object as null, so this shows that the prefab
        // itself was not destroyed.
        Assert.True(fix != null, "the prefab stays");
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Counts occurrences by splitting: "x\nx\n".Split("\n") gives x, x and an empty piece, 3
    /// pieces, so 2 matches.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>
    /// Checks that the Android bridges do their one-time setup once across repeated calls, and that
    /// each toast goes through the activity's UI thread.
    /// </summary>
    [Fact]
    public void AndroidCallsSetUpOnceAndRunOnTheUiThread()
    {
        Fresh.Reset();
        var toast = new AndroidToast();
        string device = Fresh.Printed(() => { toast.showMessage("one"); toast.showMessage("two"); });
        // The trailing newline keeps the count from matching currentActivity.runOnUiThread or the
        // setContext argument. With two messages there is still one lookup and one setContext, so
        // the setup is done once.
        Assert.Equal(1, Count(device, "currentActivity\n"));
        Assert.Equal(1, Count(device, "setContext(com.unity3d.player.UnityPlayer.currentActivity)"));
        // Each message posts its own runnable, giving two posts for two messages.
        Assert.Equal(2, Count(device, "currentActivity.runOnUiThread(runnable)\n"));
        // The toast for two is printed directly after a runOnUiThread line, so it runs inside the
        // posted runnable.
        Assert.Contains("runOnUiThread(runnable)\nAndroid: com.giftgaming.androidToastPlugin.AndroidToast.instance.showToast(\"two\")", device);

        var native = new GameObject("Native").AddComponent<NativeAndroidCalls>();
        device = Fresh.Printed(() => { native.copyToClipboard("C"); native.showMessage("m"); });
        // Two calls share a single .instance( lookup on the native plugin.
        Assert.Equal(1, Count(device, ".instance("));
        Assert.Contains("instance.copyToClipboard(\"C\")", device);
        Assert.Contains("instance.showToast(\"m\")", device);

        var idle = new GameObject("Idle").AddComponent<PassViewObject>();
        var pass = new GameObject("PassView").AddComponent<PassViewObject>();
        // Only PassView is initialised, and Init passes the object's name. Destroying both objects
        // in one frame yields a single plugin Destroy call.
        device = Fresh.Printed(() => { pass.Init(); UnityEngine.Object.Destroy(idle.gameObject); UnityEngine.Object.Destroy(pass.gameObject); Frame(); });
        Assert.Contains("new com.giftgaming.PassViewPlugin()\nAndroid: com.giftgaming.PassViewPlugin.Init(\"PassView\")", device);
        Assert.Equal(1, Count(device, "PassViewPlugin.Destroy()"));
        Assert.Equal(0, Host.Errors);
    }
}
