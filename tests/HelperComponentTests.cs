// Components that live outside the main scene: the shop sample, UI helpers, mesh helpers.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Belongs to the Engine xunit collection, so its tests do not run in parallel with other classes
/// in that collection.
/// </summary>
[Collection("Engine")]
public class HelperComponentTests
{

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local values instead of offsetting for the
    /// parent. With the default centred anchors, sizeDelta is the width and height.
    /// </summary>
    static GameObject Rect(string name, Transform parent, Vector2 size)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = size;
        return go;
    }

    /// <summary>
    /// Checks the shop sample's purchase listener, and that UpdateFunds counts its label up to a
    /// new balance over its duration.
    /// </summary>
    [Fact]
    public void ShopListenerAndFundsLabel()
    {
        Fresh.Reset();
        var shop = new GameObject("shop", typeof(SIS.ShopManager), typeof(SIS.IAPManager), typeof(SIS.DBManager), typeof(SIS.IAPListener));
        var item = new GameObject("item").AddComponent<SIS.IAPItem>();
        item.productId = "com.syravo.dragon"; item.type = SIS.IAPType.nonConsumable;
        item.transform.SetParent(shop.transform);
        // The 50 coins are stored before the label is enabled, so its first text is that balance.
        SIS.DBManager.IncreaseFunds("coins", 50);

        // One purchase succeeds and unlocks the item; the other is not paid, and the listener
        // prints that instead.
        string shown = Fresh.Printed(() => { SIS.IAPManager.purchaseSucceeded("com.syravo.dragon"); SIS.IAPManager.PurchaseProduct("shop.tofu"); });
        Assert.Contains("Shop: Jetpack unlocked!", shown);
        Assert.True(item.purchased);
        Assert.Contains("Shop: Purchase of shop.tofu was not paid.", shown);

        var holder = new GameObject("funds"); holder.SetActive(false);
        var funds = holder.AddComponent<UpdateFunds>();
        funds.label = holder.AddComponent<Text>(); funds.currency = "coins"; funds.duration = 1f;
        // Activating only after label, currency and duration are set lets the activation code read
        // them; the label already reads 50 with no frame run.
        holder.SetActive(true);
        Assert.Equal("50", funds.label.text);
        SIS.DBManager.IncreaseFunds("coins", 100);
        Host.Run(0.5f);
        // Halfway through the 1 s duration the label is near the middle of 50 to 150, inside 90 to
        // 110.
        Assert.InRange(int.Parse(funds.label.text), 90, 110);
        Host.Run(0.6f);
        // After 1.1 s in all, past the duration, the count ends exactly on 150.
        Assert.Equal("150", funds.label.text);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Builds a 100 by 100 scroll view whose content is four viewports long on the scrolling axis,
    /// plus a ScrollRectSnap with the given screen count. The object is kept inactive until every
    /// field is set.
    /// </summary>
    static ScrollRectSnap Pager(out ScrollRect scroll, bool vertical = false, int screens = 4)
    {
        var go = Rect("pager", null, new Vector2(100, 100));
        go.SetActive(false);
        scroll = go.AddComponent<ScrollRect>();
        scroll.vertical = vertical; scroll.horizontal = !vertical;
        scroll.content = (RectTransform)Rect("pages", go.transform, vertical ? new Vector2(100, 400) : new Vector2(400, 100)).transform;
        var snap = go.AddComponent<ScrollRectSnap>();
        snap.screens = screens; snap.snapSpeed = 10; snap.inertiaCutoffMagnitude = 50;
        go.SetActive(true);
        return snap;
    }

    /// <summary>
    /// Checks snapping on release, stepping with NextPanel, PreviousPanel and SetPanel, a short
    /// fast flick, a vertical list and a one-screen pager.
    /// </summary>
    [Fact]
    public void ScrollRectSnapSnapsAndPages()
    {
        Fresh.Reset();
        ScrollRectSnap snap = Pager(out ScrollRect scroll);
        // The scrollable range is 400 − 100 = 300, so a drag of 120 is 0.4. With four screens the
        // snap points are 0, 1/3, 2/3 and 1, and 1/3 is the nearest.
        Assert.True(UIHost.Drag("pager", new Vector2(-120, 0)));   // 0.4 of the way: page 2 is nearest
        Host.Run(2f);
        Assert.Equal(1f / 3, scroll.horizontalNormalizedPosition, 3);
        // GetPanel counts from 1, so position 1/3, the second point, is panel 2.
        Assert.Equal(2, snap.GetPanel());
        snap.NextPanel(); Host.Run(2f);
        Assert.Equal(3, snap.GetPanel());
        // With no frame between them, the two PreviousPanel calls leave the view one page back, at
        // 1/3, not two.
        snap.PreviousPanel(); snap.PreviousPanel(); Host.Run(2f);
        Assert.Equal(1f / 3, scroll.horizontalNormalizedPosition, 3);
        // SetPanel moves at once with no frame run, and takes a zero-based index: 3 is the last of
        // four points, position 1.
        snap.SetPanel(3);
        Assert.Equal(1f, scroll.horizontalNormalizedPosition, 3);

        // A quick short flick past the cut-off goes on to the next page though the first is nearer.
        snap.SetPanel(0); Host.Frame(1f / 60);
        var data = new PointerEventData { position = Vector2.zero };
        scroll.OnBeginDrag(data); snap.OnBeginDrag(data);
        // Four hand-fed steps of −10 move the content 40 of the 300-unit range, about 0.13, so
        // point 0 is still the nearest when the drag ends.
        for (int i = 0; i < 4; i++)
        {
            data.delta = new Vector2(-10, 0); data.position += data.delta;
            scroll.OnDrag(data); snap.OnDrag(data);
            Host.Frame(1f / 60);
        }
        scroll.OnEndDrag(data); snap.OnEndDrag(data);
        Host.Run(3f);
        Assert.Equal(2, snap.GetPanel());
        Assert.Equal(1f / 3, scroll.horizontalNormalizedPosition, 3);
        // A position below 0, as when the view is pulled past its first page, makes GetScrolling
        // report true with no drag under way.
        scroll.horizontalNormalizedPosition = -0.05f; // pulled past the first page
        Assert.True(snap.GetScrolling());

        // A vertical list snaps its vertical position.
        UnityEngine.Object.DestroyImmediate(scroll.gameObject);
        Pager(out ScrollRect list, vertical: true);
        Assert.True(UIHost.Drag("pager", new Vector2(0, -30)));   // 0.6 of the way: the third point is nearest
        Host.Run(2f);
        Assert.Equal(2f / 3, list.verticalNormalizedPosition, 3);

        // A single page snaps back to its start.
        UnityEngine.Object.DestroyImmediate(list.gameObject);
        // With one screen the only snap point is 0, so the drag springs back there and GetPanel
        // reports 1.
        ScrollRectSnap single = Pager(out ScrollRect page, screens: 1);
        Assert.True(UIHost.Drag("pager", new Vector2(-30, 0)));
        Host.Run(2f);
        Assert.Equal(0f, page.horizontalNormalizedPosition, 3);
        Assert.Equal(1, single.GetPanel());
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Builds five UI helpers side by side and checks them together after one frame: panel
    /// stretching, scene loading, the tray slide, character-select split and flashing, and the
    /// unlock button's flash and lock.
    /// </summary>
    [Fact]
    public void UIHelpersSizeLoadSlideAndFlash()
    {
        Fresh.Reset();
        // UIPanelStretch: four children 50 high, spacing 10, padding 5 + 5.
        var panel = Rect("panel", null, new Vector2(200, 0));
        var grid = panel.AddComponent<GridLayoutGroup>();
        // The grid starts disabled; the first frame leaves it enabled.
        grid.enabled = false; grid.startAxis = GridLayoutGroup.Axis.Vertical;
        grid.spacing = new Vector2(0, 10); grid.padding = new RectOffset(0, 0, 5, 5);
        for (int i = 0; i < 4; i++) Rect("row" + i, panel.transform, new Vector2(80, 50));
        panel.AddComponent<UIPanelStretch>();

        // UIButtonScene
        var scene = new GameObject("sceneButton").AddComponent<UIButtonScene>();
        scene.LoadScene("Level2");
        // An empty scene name is ignored, so the loaded level stays Level2.
        scene.LoadScene("");
        Assert.Equal("Level2", Application.loadedLevelName);

        // IconTray: icons 200 high slide down into place and back up.
        var tray = new GameObject("tray"); tray.SetActive(false);
        var it = tray.AddComponent<IconTray>();
        it.icons = (RectTransform)Rect("icons", tray.transform, new Vector2(40, 200)).transform;
        it.animateSpeed = 8;
        // The tray is activated only after its icons and speed are set.
        tray.SetActive(true);

        // CharacterSelectButton: two halves with an image and a button each.
        var csb = new GameObject("select"); csb.SetActive(false);
        var sel = csb.AddComponent<CharacterSelectButton>();
        sel.leftRect = (RectTransform)Rect("left", csb.transform, Vector2.zero).transform;
        sel.rightRect = (RectTransform)Rect("right", csb.transform, Vector2.zero).transform;
        foreach (var r in new[] { sel.leftRect, sel.rightRect }) { r.gameObject.AddComponent<Image>(); r.gameObject.AddComponent<Button>(); }
        sel.animateSpeed = 10; sel.flashTime = 0.3f; sel.inactiveColor = Color.grey; sel.flashColour = Color.red;
        csb.SetActive(true);

        // CharacterUnlockButton, with 150 coins of the 100 needed.
        PlayerPrefs.SetInt("coinsCollected", 150);
        var coinsHolder = new GameObject("coins");
        coinsHolder.SetActive(false);
        var coins = coinsHolder.AddComponent<CoinsCollected>();
        coins.coinsToUnlockChar = 100;
        coins.backgroundImage = new GameObject("bg").AddComponent<Image>();
        coinsHolder.SetActive(true);
        var unlock = new GameObject("unlock", typeof(Image), typeof(Button)).AddComponent<CharacterUnlockButton>();
        // The unlock button gets its flash settings before any frame runs.
        unlock.flashColor = Color.red; unlock.flashingTime = 0.3f;
        Image unlockImage = unlock.GetComponent<Image>();

        Host.Frame(1f / 60);
        // Height is 4 × 50 + 3 × 10 + 5 + 5 = 240 and the width 200 is kept. Each cell takes the
        // full width and the 50 row height.
        Assert.Equal(new Vector2(200, 240), ((RectTransform)panel.transform).sizeDelta);
        Assert.Equal(new Vector2(200, 50), grid.cellSize);
        Assert.True(grid.enabled);
        // The tray starts hidden, with its icons raised by their full height of 200.
        Assert.Equal(new Vector2(0, 200), it.icons.anchoredPosition);
        // With 150 coins against the 100 needed, the unlock button is flashing and shows its flash
        // colour on this first frame.
        Assert.Equal(Color.red, unlockImage.color);

        it.Switch();
        CharacterSelectButton.SplitAll(0.3f);
        CharacterSelectButton.SetallButtons(CharacterSelectButton.ButtonState.active, CharacterSelectButton.ButtonState.flashing);
        Image right = sel.rightRect.GetComponent<Image>();
        // The flashing state shows its flash colour at once, before any frame.
        Assert.Equal(Color.red, right.color);
        Host.Run(0.4f);
        // After 0.4 s, past the 0.3 s flash time, both flashing images are back to white.
        Assert.Equal(Color.white, right.color);
        Assert.Equal(Color.white, unlockImage.color);
        Host.Run(1.6f);
        // By 2 s in all, the tray has slid down to 0 and the split has put the halves' shared edge
        // at 0.3.
        Assert.Equal(0, it.icons.anchoredPosition.y, 1);
        Assert.Equal(0.3f, sel.leftRect.anchorMax.x, 2);
        Assert.Equal(0.3f, sel.rightRect.anchorMin.x, 2);
        // A second Switch slides the icons back up to 200.
        it.Switch(); Host.Run(2f);
        Assert.Equal(200, it.icons.anchoredPosition.y, 1);

        CharacterSelectButton.SetallButtons(CharacterSelectButton.ButtonState.active, CharacterSelectButton.ButtonState.inactive);
        // The inactive state applies its colour and disables the button straight away.
        Assert.Equal(Color.grey, right.color);
        Assert.False(sel.rightRect.GetComponent<Button>().enabled);
        CoinsCollected.Add(-100);
        Host.Run(0.5f);
        // Taking 100 of the 150 coins leaves 50, under the 100 needed. Within 0.5 s the unlock
        // button stops flashing, turns grey and is disabled.
        Assert.Equal(Color.grey, unlockImage.color);
        Assert.False(unlock.GetComponent<Button>().enabled);
        Assert.Equal(0, Host.Errors);
    }

    /// <summary>
    /// Checks ArtifactFix pushing mesh vertices along their normals, and OutlineDestroy removing
    /// OutlineGenerator components.
    /// </summary>
    [Fact]
    public void MeshHelpersPushVerticesAndDropOutlines()
    {
        Fresh.Reset();
        var root = new GameObject("model");
        var filter = new GameObject("body", typeof(MeshFilter)).GetComponent<MeshFilter>();
        filter.transform.SetParent(root.transform);
        filter.sharedMesh = new Mesh { vertices = new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, normals = new[] { new Vector3(2, 0, 0), new Vector3(0, 0, -1) } };
        var fix = root.AddComponent<ArtifactFix>();
        fix.normalScale = 0.5f;
        fix.ScaleMeshes();
        // Each vertex moves by its normal times normalScale, with no normalising: (1,0,0) + 0.5 ×
        // (2,0,0) = (1.5,0,0) and (0,1,0) + 0.5 × (0,0,−1) = (0,1,−0.5).
        Assert.Equal(new[] { new Vector3(1.5f, 0, 0), new Vector3(0, 1, -0.5f) }, filter.sharedMesh.vertices);

        var shown = new GameObject("outlined", typeof(MeshFilter), typeof(OutlineGenerator));
        shown.transform.SetParent(root.transform);
        var hidden = new GameObject("hidden", typeof(MeshFilter), typeof(OutlineGenerator));
        hidden.transform.SetParent(root.transform);
        hidden.SetActive(false);
        var od = root.AddComponent<OutlineDestroy>();
        Host.Frame(1f / 60);
        Assert.Null(shown.GetComponent<OutlineGenerator>());
        // The inactive child keeps its generator; only the active child's generator is removed.
        Assert.NotNull(hidden.GetComponent<OutlineGenerator>());
        shown.AddComponent<OutlineGenerator>();
        Host.Frame(1f / 60);
        // With destroy still false, a generator added afterwards survives the next frame.
        Assert.NotNull(shown.GetComponent<OutlineGenerator>());
        od.destroy = true;
        // Setting destroy removes the active generator again on the next frame.
        Host.Frame(1f / 60);
        Assert.Null(shown.GetComponent<OutlineGenerator>());
        Assert.Equal(0, Host.Errors);
    }
}
