// The main scene as the engine would load it: every object the player's flows reach, with its fields set as the
// scene sets them and its animators declared. Placeholder art is blank. The start (Program) and the tests build it here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class MainScene
{
    /// <summary>
    /// Root parents the live scene and starts inactive. Prefabs holds templates that stay inactive:
    /// coins, critters, obstacles, boundaries, particles and the cage. Their clones only come alive
    /// once they are instantiated without that parent.
    /// </summary>
    public GameObject Root, Prefabs;
    public GameController Game;
    public CubeController Cube;
    public NewGUI Gui;
    public CharacterSelector Selector;
    public GameObject CoinPrefab, RigidCoinPrefab, RedCoinPrefab, BalloonPrefab, SpecialBalloonPrefab, PlanePrefab, RocketPrefab, CloudPrefab;
    /// <summary>
    /// These are the three critters in the selector's normal list, in the order Fluffy, Spike,
    /// Puff. Star and Goldie are built as critters too but are handed to the selector separately,
    /// so they are not in this array.
    /// </summary>
    public GameObject[] Critters;

    static Material Mat(string name, Color color)
    {
        // Each call makes a new material, so recolouring one object's sharedMaterial later never
        // touches another's.
        var m = new Material(Shader.Find("Standard")) { name = name, color = color };
        // A blank 4×4 texture named after the material goes into _MainTex, so code that reads the
        // main texture finds a named one instead of none.
        m.SetTexture("_MainTex", new Texture2D(4, 4) { name = name + "Tex" });
        return m;
    }
    static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // Passing false for worldPositionStays keeps the new object's local position, rotation and
        // scale at their defaults relative to the parent, so every child starts at the parent's
        // origin until a localPosition is set.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }
    static GameObject Model(string name, Transform parent, Color color)
    {
        // Models are a MeshFilter with no mesh plus a MeshRenderer whose material carries the
        // given colour. The colour is all that tells one placeholder from another.
        GameObject go = Obj(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
        go.GetComponent<MeshRenderer>().sharedMaterial = Mat(name, color);
        return go;
    }
    static RectTransform UI(string name, Transform parent, float w = 100, float h = 100)
    {
        GameObject go = Obj(name, parent, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        // Every UI element defaults to 100×100. Screens pass the full screen size instead.
        rt.sizeDelta = new Vector2(w, h);
        return rt;
    }
    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = UI(name, parent).gameObject.AddComponent<Text>();
        t.text = text;
        return t;
    }
    static Button Btn(string name, Transform parent, params UnityEngine.Events.UnityAction[] onClick)
    {
        RectTransform rt = UI(name, parent);
        // The Image is added before the Button so every button has a graphic, which callers
        // recolour through GetComponent<Image>.
        rt.gameObject.AddComponent<Image>();
        Button b = rt.gameObject.AddComponent<Button>();
        // Listeners are added in the order given, so in calls like Btn(name, parent, action,
        // sound) the action is added before the click sound.
        foreach (var a in onClick) b.onClick.AddListener(a);
        return b;
    }
    /// <summary>
    /// Each clip is one second of mono audio: 44100 samples at 44100 Hz, not streamed.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
    // Every empty AudioClip field of a component gets a blank clip named after the field.
    static void FillClips(object c)
    {
        // Only public instance fields are scanned. Private clip fields and fields already holding
        // a clip or array are left alone.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, Clip(f.Name));
            // An AudioClip[] field gets exactly two clips, suffixed 0 and 1. For a field named
            // hits this would give hits0 and hits1.
            if (f.FieldType == typeof(AudioClip[]) && f.GetValue(c) == null) f.SetValue(c, new[] { Clip(f.Name + "0"), Clip(f.Name + "1") });
        }
    }

    GameObject Critter(string name, Color color, bool moneyCat = false, string unibill = "")
    {
        // The critter template is parented to the inactive Prefabs object, so its Attributes,
        // CharacterScript and Blink do not run until a clone is made.
        GameObject c = Obj(name, Prefabs.transform, typeof(Attributes), typeof(CharacterScript));
        GameObject body = Model("Body", c.transform, color);
        // The eye is tagged "Eye" and sits under the body, not directly under the critter root.
        Model("Eye", body.transform, Color.black).tag = "Eye";
        c.AddComponent<Blink>();
        var att = c.GetComponent<Attributes>();
        // Both custom colours start as Color.clear. Spike is the one critter given a real light
        // colour afterwards, in BuildAll.
        att.directionalLightCustomColour = Color.clear;
        att.cloudMaterialCustomColour = Color.clear;
        att.ambientSounds = new[] { Clip(name + "Ambient0"), Clip(name + "Ambient1") };
        att.customBackgrounds = new Texture2D[0];
        att.customAmplifyTextures = new Texture2D[0];
        // The main material list holds just the body's own material, created by Model for this
        // critter alone.
        att.myMainMaterials = new[] { body.GetComponent<MeshRenderer>().sharedMaterial };
        att.isMoneyCat = moneyCat;
        att.unibillID = unibill;
        var cs = c.GetComponent<CharacterScript>();
        // noOfBits, bits, startRots, startPos, waggleDirs, moveDirs, moveAmounts and moveByAmounts
        // all describe the same single moving part, so every per-bit array has length 1 to match
        // noOfBits.
        cs.noOfBits = 1; cs.bits = new[] { body };
        // The hat is the only detachable part. It is a sibling of the body, not its child, and
        // shares the critter's colour.
        cs.detatchables = new[] { Model("Hat", c.transform, color) };
        cs.startRots = new Vector3[1]; cs.startPos = new Vector3[1];
        cs.waggleDirs = new[] { CharacterScript.WaggleDir.z }; cs.moveDirs = new[] { CharacterScript.MoveDir.y };
        cs.moveAmounts = new[] { 15 }; cs.moveByAmounts = new[] { 0.2f }; cs.spazTimes = 2; cs.spazFrequency = 0.05f;
        return c;
    }

    GameObject Coin(string name, bool rigid)
    {
        GameObject c = Obj(name, Prefabs.transform, typeof(Rigidbody2D), typeof(CircleCollider2D));
        // A plain coin (rigid false) is kinematic with gravity scale 0. A rigid coin is dynamic
        // and falls with gravity scale 0.32.
        c.GetComponent<Rigidbody2D>().isKinematic = !rigid;
        c.GetComponent<Rigidbody2D>().gravityScale = rigid ? 0.32f : 0;
        c.GetComponent<CircleCollider2D>().radius = 0.5f;
        // The 0.5-radius circle is a trigger, so coins are detected on overlap rather than pushed
        // by contact.
        c.GetComponent<CircleCollider2D>().isTrigger = true;
        Model("Coin", c.transform, Color.yellow);
        var col = c.AddComponent<Collectible>();
        // The two flags are always opposite: isNormalCoin is set exactly when isRigidCoin is not.
        col.isNormalCoin = !rigid; col.isRigidCoin = rigid;
        col.rotationSpeed = 180; col.skipTime = 0.1f; col.stunAmount = 4; col.stunTime = 0.5f;
        return c;
    }

    /// <summary>
    /// Build is the entry point for callers. It returns the instance whose public fields point at
    /// the finished objects.
    /// </summary>
    public static MainScene Build()
    {
        var s = new MainScene();
        s.BuildAll();
        return s;
    }

    void BuildAll()
    {
        // These 720×1280 portrait values are read later. BuildGui uses them for the canvas and
        // screen sizes, and the bottom bar's offset and the canvas scale are derived from them.
        Screen.width = 720; Screen.height = 1280; Screen.orientation = ScreenOrientation.Portrait;
        Prefabs = new GameObject("Prefabs");
        // The templates stay inactive while fields are filled in, and clones made by Instantiate
        // with no parent keep their own active flag.
        Prefabs.SetActive(false);
        Root = new GameObject("MainScene");
        // The whole scene is built while inactive, so no component on it wakes before its fields
        // are set.
        Root.SetActive(false);
        Transform root = Root.transform;

        // ---- Prefabs ----
        CoinPrefab = Coin("Coin", false);
        // The red coin is built as a rigid coin, then flagged as special and recoloured. Its
        // material is its own, so the rigid coin template stays yellow.
        RigidCoinPrefab = Coin("RigidCoin", true);
        RedCoinPrefab = Coin("RedCoin", true);
        RedCoinPrefab.GetComponent<Collectible>().specialCoin = true;
        // The true argument is needed because Prefabs is inactive, and GetComponentInChildren
        // otherwise skips inactive children.
        RedCoinPrefab.GetComponentInChildren<MeshRenderer>(true).sharedMaterial.color = Color.red;
        Critters = new[] { Critter("Fluffy", Color.white), Critter("Spike", Color.red), Critter("Puff", Color.blue) };
        // Index 1 is Spike, per the array order above.
        Critters[1].GetComponent<Attributes>().directionalLightCustomColour = new Color(1, 0.5f, 0.5f);
        var puff = Critters[2].GetComponent<Attributes>();
        // Puff, index 2, is the only critter with custom backgrounds and custom amplify colours.
        // It gets two background textures, a mask, a blend amount of 0.5 and two amplify textures.
        puff.hasCustomBackground = true; puff.customBackgrounds = new[] { new Texture2D(4, 4) { name = "PuffSky0" }, new Texture2D(4, 4) { name = "PuffSky1" } };
        puff.hasCustomAmplifyColors = true; puff.blendAmount = 0.5f; puff.maskTexture = new Texture2D(4, 4) { name = "PuffMask" };
        puff.customAmplifyTextures = new[] { new Texture2D(4, 4) { name = "PuffLut" }, new Texture2D(4, 4) { name = "PuffLutBlend" } };
        // Only Fluffy gets the Lovely particle child. The cube's starting critter is a clone of
        // Fluffy, so it carries one too.
        GameObject lovely = Obj("Lovely", Critters[0].transform, typeof(ParticleSystem), typeof(LovelyController));
        lovely.GetComponent<ParticleSystem>().playOnAwake = false;
        GameObject star = Critter("Star", Color.yellow);
        // Goldie is the only critter built with the money-cat flag and an in-app purchase ID.
        GameObject goldie = Critter("Goldie", Color.yellow, true, "premium.critter");
        GameObject smoke = Obj("PuffOfSmoke", Prefabs.transform, typeof(ParticleSystem));
        GameObject coinParticles = Obj("CoinParticles", Prefabs.transform, typeof(ParticleSystem));
        GameObject floating = Obj("FloatingScore", Prefabs.transform, typeof(RectTransform), typeof(Text));

        // ---- Camera, light, sky ----
        GameObject rig = Obj("CameraRig", root);
        // The rig and the gameplay position below share the point (0, 10, -100).
        rig.transform.position = new Vector3(0, 10, -100);
        GameObject camGo = Obj("Main Camera", rig.transform, typeof(Camera));
        camGo.tag = "MainCamera";
        camGo.GetComponent<Camera>().orthographicSize = 10;
        GameObject sky = Model("Sky", root, Color.white);
        // The sky sits 50 units along z behind the world, scaled 40×40.
        sky.transform.position = new Vector3(0, 10, 50);
        sky.transform.localScale = new Vector3(40, 40, 1);
        GameObject gameplayPos = Obj("GameplayPos", root);
        gameplayPos.transform.position = new Vector3(0, 10, -100);
        GameObject clouds = Obj("Clouds", root);
        Renderer[] cloudRenderers = new Renderer[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject ac = Model("AmbientCloud" + i, clouds.transform, Color.white);
            // The three ambient clouds start at x = -20, -5 and 10, with y = 4, 0 and -4 (x = -20
            // + 15i, y = 4 - 4i). Each is given a reset x of -25, a start x of 25 and a scroll
            // speed of 1.
            ac.transform.localPosition = new Vector3(-20 + i * 15, 4 - i * 4, 0);
            var amb = ac.AddComponent<AmbientCloud>(); amb.resetXPosition = -25; amb.startXPosition = 25; amb.scrollSpeed = 1;
            // The same three renderers are handed to the BackgroundAnimator as its cloud
            // materials.
            cloudRenderers[i] = ac.GetComponent<MeshRenderer>();
        }
        // A queue number of 3100 goes on the Clouds parent, not on the individual cloud objects.
        clouds.AddComponent<SetRenderQueue>().queueNo = 3100;
        var ba = camGo.AddComponent<BackgroundAnimator>();
        camGo.AddComponent<AmplifyColorEffect>();
        ba.cloudMaterials = cloudRenderers; ba.scrollSpeed = 0.05f; ba.yScrollMagnitude = 0.1f; ba.yCustomOffset = 0.1f;
        // The two custom sky layers are extra models at the scene root, not children of the sky.
        ba.customTex = new Renderer[] { Model("SkyLayer0", root, Color.white).GetComponent<MeshRenderer>(), Model("SkyLayer1", root, Color.white).GetComponent<MeshRenderer>() };
        GameObject ship = Model("Ship", root, Color.grey);
        ship.transform.position = new Vector3(6, 8, 30);
        var wobble = ship.AddComponent<ShipWobble>(); wobble.speed = 1; wobble.wobbleAmount = 10; wobble.bobAmount = 0.5f;
        GameObject lightGo = Obj("Directional Light", root, typeof(Light));
        // The DirectionalLight component sits next to the Light on the same object, with a lerp
        // time of 1.
        lightGo.AddComponent<DirectionalLight>().lerpTime = 1;

        // ---- Boundaries: child 2 is the top right, child 3 the bottom left. The world, and the balloons' coins below
        // its bottom edge, lie above y -9, where Collectible recycles coins that fell out of it ----
        GameObject boundaryParent = Obj("Boundaries", root);
        var bm = boundaryParent.AddComponent<BoundaryManager>();
        // Each boundary lays its children out in a fixed order: CloudsA at 0, CloudsB at 1,
        // TopRight at 2, BottomLeft at 3. The corners sit at local (8, 22) and (-8, -2), which the
        // camera's bounds below depend on.
        GameObject Boundary(string name, Transform parent)
        {
            GameObject b = Obj(name, parent);
            Obj("CloudsA", b.transform); Obj("CloudsB", b.transform);
            Obj("TopRight", b.transform).transform.localPosition = new Vector3(8, 22, 0);
            Obj("BottomLeft", b.transform).transform.localPosition = new Vector3(-8, -2, 0);
            return b;
        }
        // This live boundary is the first child of the Boundaries object, because the
        // BoundaryManager is a component and adds no child. That is why the camera below reaches
        // it through GetChild(0).
        Boundary("Boundary", boundaryParent.transform);
        // Two more boundaries are templates under Prefabs for the manager to use.
        bm.boundaryPrefabs = new[] { Boundary("BoundaryA", Prefabs.transform), Boundary("BoundaryB", Prefabs.transform) };
        bm.boundaryParent = boundaryParent;
        GameObject walls = Obj("Walls", root);
        // Every wall is tagged "Environment" and uses a BoxCollider2D. It is never positioned, so
        // it stays at the Walls object's origin.
        GameObject Wall(string name, float w, float h)
        {
            GameObject wall = Obj(name, walls.transform, typeof(BoxCollider2D));
            wall.tag = "Environment";
            wall.GetComponent<BoxCollider2D>().size = new Vector2(w, h);
            return wall;
        }
        var bounds = walls.AddComponent<Boundaries>();
        // The side walls are 1 wide and 40 tall; the top and bottom walls are 20 wide and 1 tall.
        bounds.leftBoundary = Wall("Left", 1, 40); bounds.rightBoundary = Wall("Right", 1, 40);
        bounds.topBoundary = Wall("Top", 20, 1); bounds.bottomBoundary = Wall("Bottom", 20, 1);

        var cc = camGo.AddComponent<CameraController>();
        cc.backgroundTransform = sky.transform;
        cc.gameplayPos = gameplayPos.transform;
        cc.gameplayZoom = 12; cc.gameplayZoomPortrait = 14; cc.mainMenuZoomPortrait = 10;
        // GetChild(2) and GetChild(3) pick the TopRight and BottomLeft corners of the live
        // boundary. Reordering the children made in Boundary would swap or break these bounds.
        cc.topRightBounds = boundaryParent.transform.GetChild(0).GetChild(2);
        cc.bottomLeftBounds = boundaryParent.transform.GetChild(0).GetChild(3);
        cc.characterBottomLeftPos = new Vector2(0.3f, 0.3f); cc.characterTopRightPos = new Vector2(0.7f, 0.7f);
        cc.subMenuPositions = new SubMenu[0];
        // cameraParent is the rig, so the camera is moved through its parent rather than directly.
        cc.transitionTime = 0.5f; cc.camSpeed = 20; cc.cameraParent = rig;
        var shake = camGo.AddComponent<ScreenShake>();
        shake.loonShakeAmount = new Vector3(0.3f, 0.3f, 0); shake.planeShakeAmount = new Vector3(0.6f, 0.6f, 0); shake.deathShakeAmount = new Vector3(1, 1, 0);
        // Shake strength and length rise from balloon to plane to death: 0.3, 0.6 and 1 in amount,
        // and 0.3, 0.5 and 0.8 seconds.
        shake.loonShakeTime = 0.3f; shake.planeShakeTime = 0.5f; shake.deathShakeTime = 0.8f; shake.shakeEaseType = iTween.EaseType.easeOutQuad;

        // ---- The critter ----
        GameObject cube = Obj("Cube", root, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(AudioSource));
        // The cube is the player's body. It is tagged "Player" and starts at (0, 6, 0).
        cube.tag = "Player";
        cube.transform.position = new Vector3(0, 6, 0);
        cube.GetComponent<AudioSource>().clip = Clip("jump"); cube.GetComponent<AudioSource>().playOnAwake = false;
        // With fixedAngle set, physics never rotates the body.
        cube.GetComponent<Rigidbody2D>().fixedAngle = true;
        GameObject shock = Obj("Shock", cube.transform, typeof(MeshFilter), typeof(MeshRenderer));
        // The starting critter is a clone of Fluffy made at the scene root. It keeps its own
        // active flag and is then moved under the cube. currentCharacter points at this clone, not
        // at the template.
        GameObject startCritter = UnityEngine.Object.Instantiate(Critters[0]);
        startCritter.transform.SetParent(cube.transform, false);
        Cube = cube.AddComponent<CubeController>();
        Cube.jumpTimer = 0.3f; Cube.jumpPower = 2.5f; Cube.squishSpeed = 5; Cube.turnSpeed = 360;
        Cube.horizontalToVertical = 0.7f; Cube.stunTime = 1; Cube.afterDeathTime = 1; Cube.unlockedColor = Color.white;
        Cube.currentCharacter = startCritter;
        Cube.jumpParticles = Obj("JumpParticles", cube.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        Cube.shockFilter = shock.GetComponent<MeshFilter>();
        // The shock filter's mesh is taken from these three named empty meshes.
        Cube.shockMeshes = new[] { new Mesh { name = "Shock0" }, new Mesh { name = "Shock1" }, new Mesh { name = "Shock2" } };
        // The camera's player target is set only here, after the cube exists.
        cc.playerTransform = cube.transform;
        GameObject trail = Obj("Trail", cube.transform, typeof(TrailRenderer), typeof(TrailRendererReset));
        trail.GetComponent<TrailRenderer>().time = 0.5f;
        GameObject charCam = Obj("CharacterCamera", root);
        var chc = charCam.AddComponent<CharacterCamera>();
        chc.cubeObject = cube; chc.cameraZPos = -50; chc.yModifier = 1; chc.emitRate = 20;
        chc.characterParticles = Obj("ComboParticles", charCam.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The three phase colours go from yellow through orange to red.
        chc.phaseColors = new[] { Color.yellow, new Color(1, 0.5f, 0), Color.red };

        // ---- Game logic ----
        GameObject logic = Obj("GameLogic", root);
        Game = logic.AddComponent<GameController>();
        Game.skyRenderer = sky.GetComponent<MeshRenderer>();
        // The cloud material here is a fresh material, separate from the ambient clouds' own
        // materials.
        Game.cloudMaterial = new[] { Mat("Cloud", Color.white) };
        Game.fadeMaterials = new Material[0];
        // The edge-detect effect is added to the main camera, but GameController holds the
        // reference.
        Game.edgeDetect = camGo.AddComponent<UnitySampleAssets.ImageEffects.EdgeDetectEffect>();
        Game.rainingCoinsLength = 3;
        // Game and the spawner get different coin templates. Game gets the falling rigid coin,
        // while the spawner uses the plain coin.
        Game.rigidCoin = RigidCoinPrefab;
        var combo = logic.AddComponent<ComboSystem>();
        combo.chainBonus = 1; combo.longJumpBonus = 5; combo.bounceBonus = 5; combo.longJumpTime = 1.5f;
        logic.AddComponent<Stats>();
        logic.AddComponent<Settings>();
        var spawner = logic.AddComponent<CollectibleSpawner>();
        // The spawner keeps five plain coins on screen. It tracks the player's transform and uses
        // a 1.5 bounds buffer.
        spawner.collectiblesOnScreen = 5; spawner.collectiblePrefab = CoinPrefab; spawner.player = cube.transform;
        spawner.boundsBuffer = 1.5f; spawner.coinZPos = 0;
        var social = logic.AddComponent<SocialAPI>();
        social.androidLeaderboardKey = "leaderboard.highscore"; social.iosLeaderboardKey = "leaderboard.highscore";
        social.achievementIDs = new[] { "achievement.firstgame", "achievement.critter" };
        var ads = logic.AddComponent<AdHandler>();
        ads.androidID = "ads.game"; ads.iosID = "ads.game";
        // adReward is a non-public field, so it is set through reflection. Renaming or retyping
        // that field in AdHandler would make GetField return null and this line throw.
        typeof(AdHandler).GetField("adReward", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, 20);
        logic.AddComponent<UniBillManager>();
        logic.AddComponent<EveryplayHandler>();
        logic.AddComponent<SocialSharing>().facebookImage = new Texture2D(4, 4);
        logic.AddComponent<giftgamingSDK.giftgaming>();
        logic.AddComponent<ggGifts>();
        var notes = logic.AddComponent<Notifications>();
        // The free gift reward is 25, with gift intervals of 10, 60 and 240.
        notes.freeGiftReward = 25; notes.freeGiftIntervals = new float[] { 10, 60, 240 };
        notes.pushNotificationBody = "A free gift is waiting!"; notes.reminderBody = "The critters miss you!";
        notes.daysUntilReminder = 3; notes.countdownProbability = 1; notes.adProbability = 0.5f;
        notes.animateTime = 0.3f; notes.iconPopTime = 0.3f; notes.popAmount = 1.2f;

        // ---- Sound ----
        GameObject audio = Obj("Audio", root);
        var am = audio.AddComponent<AudioManager>();
        // Each audio source is a child of the Audio object named after its role.
        AudioSource Source(string name) => Obj(name, audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        am.cubeObj = cube;
        am.musicSource = Source("Music"); am.SFXSource = Source("SFX"); am.ambientSource = Source("Ambient");
        am.planeSource = Source("Plane"); am.notificationSource = Source("Notification");
        am.semiTone = 0.05946f; am.fadeSpeed = 1;
        // The ambient source loops a blank "ambience" clip. That clip is on the AudioSource, so
        // FillClips below does not touch it.
        am.ambientSource.clip = Clip("ambience"); am.ambientSource.loop = true;
        // This runs after every field above is assigned, so only AudioManager's still-empty clip
        // fields receive blank clips.
        FillClips(am);

        // ---- Obstacles ----
        GameObject obstacles = Obj("Obstacles", root);
        var os = obstacles.AddComponent<ObstacleSpawner>();
        os.boundsSpawnBuffer = 2;
        // Each call below builds a template under Prefabs. The special balloon uses the Balloon
        // type and is then flagged and given the red coin.
        CloudPrefab = Obstacle("CloudObstacle", typeof(CloudObstacle));
        BalloonPrefab = Obstacle("Balloon", typeof(Balloon));
        SpecialBalloonPrefab = Obstacle("SpecialBalloon", typeof(Balloon));
        SpecialBalloonPrefab.GetComponent<Balloon>().specialLoon = true; SpecialBalloonPrefab.GetComponent<Balloon>().redCoin = RedCoinPrefab;
        PlanePrefab = Obstacle("Plane", typeof(Plane));
        RocketPrefab = Obstacle("Rocket", typeof(Rocket));
        Spawnable Sp(GameObject p, int prob, bool top, bool bottom, bool sides) =>
            new Spawnable { prefab = new[] { p }, spawnProbability = prob, spawnsFromTop = top, spawnsFromBottom = bottom, spawnsFromSides = sides, zPos = 0, sourceMod = 1, targetMod = 1 };
        // The cloud spawns only from the sides, balloons and special balloons only from the
        // bottom. Planes come from the sides with probability 50, rockets from the bottom with
        // probability 100.
        os.clouds = new[] { Sp(CloudPrefab, 100, false, false, true) };
        os.clouds[0].isCloud = true;
        os.loons = new[] { Sp(BalloonPrefab, 100, false, true, false) };
        os.specialLoons = new[] { Sp(SpecialBalloonPrefab, 100, false, true, false) };
        os.planesRockets = new[] { Sp(PlanePrefab, 50, false, false, true), Sp(RocketPrefab, 100, false, true, false) };
        // Both plane and rocket entries are marked isPlaneRocket. Only the rocket goes straight.
        os.planesRockets[0].isPlaneRocket = true; os.planesRockets[1].isPlaneRocket = true; os.planesRockets[1].goesStraight = true;
        os.spawnPhases = new[] {
            new SpawnPhase { startTime = 0, maxRocketsPlanes = 1, rocketsPlanesWaitTime = 4, maxLoons = 1, loonsWaitTime = 3, maxClouds = 1, cloudsWaitTime = 3, maxSpecialLoons = 2, specialLoonsWaitTime = 10 },
            new SpawnPhase { startTime = 30, maxRocketsPlanes = 2, rocketsPlanesWaitTime = 3, maxLoons = 2, loonsWaitTime = 2, maxClouds = 2, cloudsWaitTime = 2, maxSpecialLoons = 3, specialLoonsWaitTime = 8 } };

        // The portrait gameplay zoom of 14 is passed on, which BuildGui uses to size the canvas to
        // the camera's view.
        BuildGui(camGo.transform, cc.gameplayZoomPortrait, floating, smoke, star, goldie, coinParticles);
        rig.transform.SetAsLastSibling(); // the camera and the canvas it holds wake after the game's logic
    }

    GameObject Obstacle(string name, Type type)
    {
        // Every obstacle starts as a gravity-free Rigidbody2D with a 2×2 box and an
        // ObstacleController moving at speed 3.
        GameObject o = Obj(name, Prefabs.transform, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ObstacleController));
        o.GetComponent<Rigidbody2D>().gravityScale = 0;
        o.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
        o.GetComponent<ObstacleController>().speed = 3;
        // Each obstacle type gets its own particle template under Prefabs. The cloud, plane or
        // rocket that uses it is given a reference to it.
        GameObject particles = Obj(name + "Particles", Prefabs.transform, typeof(ParticleSystem), typeof(CloudDissipate));
        particles.GetComponent<CloudDissipate>().lifetime = 2; particles.GetComponent<CloudDissipate>().zPosition = -1;
        if (type == typeof(CloudObstacle))
        {
            // A cloud obstacle has no box of its own. Its collider is the 2×1 box on the cloud
            // model.
            UnityEngine.Object.Destroy(o.GetComponent<BoxCollider2D>());
            GameObject cloud = Model("Cloud", Prefabs.transform, Color.white);
            cloud.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
            var cl = cloud.AddComponent<Cloud>();
            cl.rotateSpeed = 10; cl.dissipatePrefab = particles; cl.eyes = Obj("Eyes", cloud.transform);
            // The cloud model is built as a template under Prefabs. A clone is placed inside the
            // obstacle, while the CloudObstacle's cloud field points at the template.
            UnityEngine.Object.Instantiate(cloud).transform.SetParent(o.transform, false);
            var co = o.AddComponent<CloudObstacle>(); co.cloud = cloud; co.variance = 1;
            // Clouds return here. They get no "Hazard" tag, no LineRenderer and none of the
            // reflected field values set at the end.
            return o;
        }
        // Balloons, planes and rockets are tagged "Hazard" and share one LineRenderer. For
        // balloons it is the rope renderer and for rockets the headlight.
        o.tag = "Hazard";
        var line = o.AddComponent<LineRenderer>();
        line.sharedMaterial = Mat(name + "Light", Color.white);
        Component c;
        if (type == typeof(Balloon))
        {
            Model("Mesh", Obj("Balloon", o.transform).transform, Color.red);
            // The nodes sit at local y = -1, -1.5, -2 and -2.5, from -1 - 0.5i. The last one,
            // CoinHolder, is also the final rope node.
            GameObject[] nodes = { Obj("Node1", o.transform), Obj("Node2", o.transform), Obj("Node3", o.transform), Obj("CoinHolder", o.transform) };
            for (int i = 0; i < nodes.Length; i++) nodes[i].transform.localPosition = new Vector3(0, -1 - i * 0.5f, 0);
            var b = o.AddComponent<Balloon>(); c = b;
            b.squishSpeed = 3; b.noOfRopePoints = 4; b.ropeNodes = nodes; b.ropeNode = nodes[0]; b.ropeLength = 2; b.massScale = 1;
            b.finalRopeNode = nodes[3]; b.mat1 = Mat("Rope1", Color.white); b.mat2 = Mat("Rope2", Color.white);
            b.balloonColors = new[] { Color.red, Color.blue, Color.green }; b.ropeRenderer = line;
        }
        else if (type == typeof(Plane))
        {
            o.AddComponent<MeshRenderer>().sharedMaterial = Mat("Plane", Color.white);
            Obj("Headlight", o.transform); Model("Body", o.transform, Color.white); Model("Propeller", o.transform, Color.grey);
            var p = o.AddComponent<Plane>(); c = p;
            p.noOfLines = 4; p.headlightExpandTime = 0.5f; p.headlightXPosOffset = 1; p.segmentLength = 1; p.spawnBackOffset = 1;
            p.startSourceWidth = 0.1f; p.startEndWidth = 0.5f; p.endSourceWidth = 0.2f; p.endEndWidth = 1; p.fadeOutSpeed = 1;
            p.upForce = 5; p.coinFrequency = 0.5f; p.coinBarrageNo = 3; p.cloudParticles = particles; p.cloudParticlesXOffset = 1;
            p.planeColors = new[] { Color.white, Color.red }; p.extraCoinForce = 2; p.stunFrameSkipTime = 0.1f;
        }
        else
        {
            var r = o.AddComponent<Rocket>(); c = r;
            r.headlight = line; r.squishSpeed = 3; r.noOfLines = 4; r.headlightExpandTime = 0.5f; r.headlightYPosOffset = 1;
            r.segmentLength = 1; r.spawnBackOffset = 1; r.startSourceWidth = 0.1f; r.startEndWidth = 0.5f; r.endSourceWidth = 0.2f;
            r.endEndWidth = 1; r.fadeOutSpeed = 1; r.expandPointY = 1; r.coinForce = 50; r.coinBlastFrequency = 0.5f;
            r.coinLeftPos = Obj("CoinLeft", o.transform).transform; r.coinMidPos = Obj("CoinMid", o.transform).transform;
            r.coinRightPos = Obj("CoinRight", o.transform).transform; r.cloudParticles = particles; r.yCloudParticlesOffset = 1;
        }
        // Matching fields are set by name on the component just added, and only if the type
        // declares them as public instance fields. For example, a Rocket with a stunTime field
        // gets 0.8. The stun values are float literals, so a field of another type would make
        // SetValue throw.
        foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.Name == "rigidCoin") f.SetValue(c, RigidCoinPrefab);
            if (f.Name == "stunAmount") f.SetValue(c, 6f);
            if (f.Name == "stunTime") f.SetValue(c, 0.8f);
        }
        return o;
    }

    // The canvas hangs in front of the camera; in world space (critter select, objective screens) it fills its view.
    void BuildGui(Transform camera, float zoom, GameObject floating, GameObject smoke, GameObject star, GameObject goldie, GameObject coinParticles)
    {
        // The canvas is a child of the camera, so it moves with the camera rig.
        GameObject canvas = Obj("GUI", camera, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler));
        canvas.GetComponent<CanvasScaler>().uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvas.transform.localPosition = new Vector3(0, 0, 100);
        // The scale maps the canvas height onto the camera's view. With zoom 14 and height 1280,
        // the scale is 2 × 14 / 1280 = 0.021875, and 1280 × 0.021875 = 28 world units, twice the
        // orthographic size.
        canvas.transform.localScale = Vector3.one * (2 * zoom / Screen.height);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        Gui = canvas.AddComponent<NewGUI>();
        Transform c = canvas.transform;
        // Each screen covers the full 720×1280 canvas.
        RectTransform Screen_(string name) => UI(name, c, UnityEngine.Screen.width, UnityEngine.Screen.height);

        // Screens
        RectTransform menu = Screen_("MainMenu"), portrait = Screen_("PortraitMainMenu"), gameplay = Screen_("Gameplay"),
            pause = Screen_("Pause"), select = Screen_("CharacterSelect"), unlock = Screen_("CharacterUnlock"),
            gift = Screen_("GiftAnimation"), objChar = Screen_("ObjectiveCharacter"), objScreen = Screen_("ObjectiveScreen"),
            logo = Screen_("Logo"), credits = Screen_("Credits");
        Gui.mainMenuObject = menu.gameObject; Gui.portraitMainMenuObject = portrait.gameObject; Gui.gameplayObject = gameplay.gameObject;
        Gui.pauseObject = pause.gameObject; Gui.characterSelectObject = select.gameObject; Gui.characterUnlockObject = unlock.gameObject;
        Gui.giftAnimationObject = gift.gameObject; Gui.objectiveCharacterObject = objChar.gameObject; Gui.objectiveScreenObject = objScreen.gameObject;
        Gui.logoObject = logo.gameObject; Gui.creditsObject = credits.gameObject;
        // The logo is left out, so it is the only screen active when the scene starts.
        foreach (RectTransform screen in new[] { menu, portrait, gameplay, pause, select, unlock, gift, objChar, objScreen, credits })
            screen.gameObject.SetActive(false);
        Gui.notificationAnimateSpeed = 5; Gui.activeCharacterSelectSplit = 0.5f; Gui.inactiveCharacterSelectSplit = 1;
        Gui.floatingScore = floating; Gui.floatingScoreFadeTime = 0.5f; Gui.floatingScoreShowTime = 0.5f; Gui.floatingScoreFadeSize = 1.3f;
        Gui.iconPopTime = 0.3f; Gui.popAmount = 1.3f; Gui.ggVaultIntructionText = "Your gifts are kept in the vault";

        // Logo
        var logoAnim = logo.gameObject.AddComponent<Animator>();
        // The logo animator is told to play "Logo" before that state is declared on it.
        logoAnim.Play("Logo");
        logoAnim.DeclareState("Logo", 2f, "End");
        // The logo controller's social time-out is 3.
        logo.gameObject.AddComponent<LogoAnimationController>().socialTimeOut = 3;

        // The two main menus, landscape and portrait
        var coinTexts = new List<Text>(); var comboTexts = new List<Text>();
        var giftRects = new List<RectTransform>(); var adRects = new List<RectTransform>();
        var countRects = new List<RectTransform>(); var countTexts = new List<Text>();
        var titles = new List<GameObject>(); var scoreObjs = new List<GameObject>();
        var highObjs = new List<GameObject>(); var comboObjs = new List<GameObject>();
        var toggles = new List<Toggle>(); var everyplay = new List<GameObject>();
        var scoreTexts = new List<Text>(); var highTexts = new List<Text>();
        var trays = new List<IconTray>();
        Settings settings = Game.GetComponent<Settings>();
        Notifications notes = Game.GetComponent<Notifications>();
        // The true argument finds the AudioManager even though Root is still inactive.
        AudioManager am = Root.GetComponentInChildren<AudioManager>(true);
        SocialSharing share = Game.GetComponent<SocialSharing>();
        // A settings tray icon pops itself when pressed.
        Button Icon(string name, Transform tray, params UnityEngine.Events.UnityAction[] onClick)
        {
            Button b = Btn(name, tray, onClick);
            // The pop listener is added after the caller's actions, so it comes last in the list.
            b.onClick.AddListener(() => Gui.PopIcon(b.gameObject));
            return b;
        }
        // Both main menus get the same set of controls. Everything added to the lists above is
        // added once per menu, in this order.
        foreach (RectTransform m in new[] { menu, portrait })
        {
            Btn("Play", m, Gui.PlayButton, am.MenuButtonSound);
            GameObject selButtons = UI("CharacterSelectButton", m).gameObject;
            Btn("CharacterSelect", selButtons.transform, Gui.CharacterSelect, am.MenuButtonSound).GetComponent<Image>().color = Color.white;
            Btn("CharacterUnlock", selButtons.transform, Gui.CharacterUnlock, am.MenuButtonSound).GetComponent<Image>().color = Color.white;
            var csb = selButtons.AddComponent<CharacterSelectButton>();
            // leftRect and rightRect rely on creation order: child 0 is the CharacterSelect button
            // and child 1 the CharacterUnlock button.
            csb.leftRect = (RectTransform)selButtons.transform.GetChild(0); csb.rightRect = (RectTransform)selButtons.transform.GetChild(1);
            csb.animateSpeed = 5; csb.flashTime = 0.5f; csb.inactiveColor = Color.grey; csb.flashColour = Color.yellow; csb.testProportion = 1;
            Btn("Leaderboards", m, Gui.LeaderboardsButton, am.MenuButtonSound); Btn("Achievements", m, Gui.AchievementsButton, am.MenuButtonSound);
            Btn("Credits", m, Gui.CreditsButton, am.MenuButtonSound); Btn("RestoreTransactions", m, Gui.RestoreTransactions, am.MenuButtonSound);
            Button replay = Btn("Replay", m, Gui.ReplayButton, am.MenuButtonSound); everyplay.Add(replay.gameObject);
            GameObject rec = UI("Record", m).gameObject; Toggle recToggle = rec.AddComponent<Toggle>(); everyplay.Add(rec);
            // The record toggle starts off and passes its new value to the Everyplay handler's
            // recording switch.
            recToggle.isOn = false; recToggle.onValueChanged.AddListener(Game.GetComponent<EveryplayHandler>().RecordingSwitch);
            replay.gameObject.SetActive(false); rec.SetActive(false); // shown when recording is supported
            coinTexts.Add(Label("Coins", m)); comboTexts.Add(Label("HighestCombo", m));
            titles.Add(UI("Title", m).gameObject);
            GameObject so = UI("ScoreDisplay", m).gameObject; scoreObjs.Add(so); scoreTexts.Add(Label("Score", so.transform));
            Btn("Twitter", m, share.ShareToTwitter, am.MenuButtonSound); Btn("Facebook", m, share.ShareToFacebook, am.MenuButtonSound);
            GameObject ho = UI("HighScoreDisplay", m).gameObject; highObjs.Add(ho); highTexts.Add(Label("HighScore", ho.transform));
            comboObjs.Add(UI("ComboDisplay", m).gameObject);
            // The notices rise from below the menu's bottom edge (NewGUI slides a hidden one 300 down).
            RectTransform bar = UI("BottomBar", m); bar.anchoredPosition = new Vector2(0, 100 - UnityEngine.Screen.height / 2f);
            // With the 1280-high screen, the bar above sits at y = 100 - 640 = -540. The gift,
            // advert and countdown notices are its children and move with it.
            RectTransform giftRect = UI("FreeGift", bar); Btn("ClaimGift", giftRect, notes.ClaimGift); giftRects.Add(giftRect);
            RectTransform adRect = UI("Advert", bar); Btn("WatchAd", adRect, notes.WatchAd); adRects.Add(adRect);
            RectTransform countRect = UI("Countdown", bar); countTexts.Add(Label("CountdownText", countRect)); countRects.Add(countRect);
            RectTransform tray = UI("SettingsTray", m);
            RectTransform icons = UI("Icons", tray, 100, 300);
            // The sound toggle has two listeners: the settings' SetSound, then a pop of its own
            // icon.
            GameObject sound = UI("Sound", icons).gameObject; Toggle t = sound.AddComponent<Toggle>(); t.onValueChanged.AddListener(settings.SetSound); toggles.Add(t);
            t.onValueChanged.AddListener(on => Gui.PopIcon(sound));
            Icon("Tutorial", icons, settings.PlayTutorial);
            Icon("MenuTutorial", icons, settings.PlayMenuTutorial);
            // The vault button has no click action of its own, only the pop. The matching NewGUI
            // fields for the menu being built point at it, as both the button and the instruction
            // highlight.
            Button vault = Icon("Vault", icons);
            if (m == menu) { Gui.vaultButton = vault; Gui.instructionsHighlight = (RectTransform)vault.transform; }
            else { Gui.portraitVaultButton = vault; Gui.portraitInstructonsHighlight = (RectTransform)vault.transform; }
            // Each tray's IconTray animates its own Icons container. The tray's Settings button
            // calls that tray's Switch.
            var it = tray.gameObject.AddComponent<IconTray>(); it.icons = icons; it.animateSpeed = 8; trays.Add(it);
            Btn("Settings", tray, it.Switch, am.MenuButtonSound);
        }
        Gui.coinsCollectedTexts = coinTexts.ToArray(); Gui.highestComboTexts = comboTexts.ToArray();
        Gui.giftRects = giftRects.ToArray(); Gui.advertRects = adRects.ToArray(); Gui.countdownRects = countRects.ToArray();
        Gui.countdownTexts = countTexts.ToArray(); Gui.titleObjects = titles.ToArray(); Gui.scoreDisplayObjects = scoreObjs.ToArray();
        Gui.highScoreDisplayObjects = highObjs.ToArray(); Gui.comboDisplayObjects = comboObjs.ToArray();
        Gui.soundsToggles = toggles.ToArray(); Gui.everyplayObjects = everyplay.ToArray(); Gui.settingsTrays = trays.ToArray();
        // Index 1 is the portrait menu's sound toggle, per the loop order.
        settings.soundsToggle = toggles[1];
        Gui.backgroundLandscape = UI("Background", menu).gameObject.AddComponent<Image>();
        Gui.backgroundPortrait = UI("Background", portrait).gameObject.AddComponent<Image>();
        Gui.characterSelect = UI("Background", select).gameObject.AddComponent<Image>();
        Gui.critterCard = UI("CritterCard", unlock).gameObject.AddComponent<Image>();
        Gui.highlightScreen = UI("Highlight", c).gameObject; Gui.highlightScreen.SetActive(false);
        Gui.highlightText = Label("HighlightText", Gui.highlightScreen.transform);
        // giftRects[1] is the portrait menu's free-gift notice, which also serves as NewGUI's
        // single free gift object.
        Gui.freeGiftObject = giftRects[1].gameObject; Gui.notificationsObject = UI("Notifications", c).gameObject;
        Gui.iapManager = Game.gameObject;
        // The cannon particles hang directly on the canvas, outside any screen.
        Gui.cannonParticles = Obj("Cannon", c, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        // Gameplay screen: score, pause button, pre-game screens
        var score = UI("ScoreBox", c).gameObject.AddComponent<Score>();
        // The gameplay label is added last. Score's text array therefore runs landscape menu,
        // portrait menu, then gameplay at index 2, while high-score texts exist only for the two
        // menus.
        scoreTexts.Add(Label("Score", gameplay));
        score.scoreText = scoreTexts.ToArray(); score.highScoreText = highTexts.ToArray();
        score.animateTime = 0.5f; score.animateScale = 1.5f; score.popTime = 0.05f; score.popScale = 1.2f;
        Button pauseButton = Btn("Pause", gameplay, Gui.PauseCheck);
        Gui.pauseButton = pauseButton.gameObject;
        // This makes five pre-game labels: index 0 reads "TAP TO START" and indices 1 to 4 read
        // "TUTORIAL 1" to "TUTORIAL 4". All start hidden.
        Gui.pregameScreens = Enumerable.Range(0, 5).Select(i => Label("PreGame" + i, gameplay, i == 0 ? "TAP TO START" : "TUTORIAL " + i).gameObject).ToArray();
        foreach (GameObject pre in Gui.pregameScreens) pre.SetActive(false);
        GameObject banner = UI("ObjectiveBanner", gameplay, 600, 120).gameObject;
        var om = Game.gameObject.AddComponent<ObjectiveManager>();
        om.notificationRect = (RectTransform)banner.transform; om.notificationText = Label("BannerText", banner.transform);
        om.notificationDisplayTime = 1.5f; om.animateTime = 0.3f;
        ObjectiveInfo Info(ObjectiveType type, int value) => new ObjectiveInfo { type = type, value = value };
        // Each of the three objective slots holds three objectives, given as a type and a target
        // value.
        om.objectiveSlotOne = new[] { Info(ObjectiveType.score, 5), Info(ObjectiveType.jumps, 30), Info(ObjectiveType.combo, 5) };
        om.objectiveSlotTwo = new[] { Info(ObjectiveType.longJumps, 1), Info(ObjectiveType.time, 60), Info(ObjectiveType.bounces, 3) };
        om.objectiveSlotThree = new[] { Info(ObjectiveType.bounceBonuses, 1), Info(ObjectiveType.planeCrashes, 1), Info(ObjectiveType.score, 20) };

        // Objective screen (also shown by the pause button)
        var os = objScreen.gameObject.AddComponent<ObjectiveScreen>();
        // Each slot is a 600×100 box with a Text child. The current-objective slots also get a
        // checkmark with an Image.
        RectTransform Slot(string name) { RectTransform r = UI(name, objScreen, 600, 100); Label("Text", r); return r; }
        os.objOne = Slot("ObjOne"); os.objTwo = Slot("ObjTwo"); os.objThree = Slot("ObjThree");
        os.nextObjOne = Slot("NextObjOne"); os.nextObjTwo = Slot("NextObjTwo"); os.nextObjThree = Slot("NextObjThree");
        os.checkmarkOne = UI("CheckOne", os.objOne); os.checkmarkTwo = UI("CheckTwo", os.objTwo); os.checkmarkThree = UI("CheckThree", os.objThree);
        foreach (RectTransform r in new[] { os.checkmarkOne, os.checkmarkTwo, os.checkmarkThree }) r.gameObject.AddComponent<Image>();
        os.objectiveCharacterText = Label("ObjectiveCharacterText", objScreen);
        os.checkmarkAnimateTime = 0.3f; os.objectiveAnimateTime = 0.5f; os.waitAfterAnimate = 1;
        Gui.objectiveScreen = objScreen.gameObject;

        // Character select: the scroll of boxes and the critters in them
        GameObject scroll = UI("Scroll", select, 600, 600).gameObject;
        var sr = scroll.AddComponent<ScrollRect>();
        sr.content = UI("Content", scroll.transform, 600, 600);
        Selector = select.gameObject.AddComponent<CharacterSelector>();
        // Boxes are 200 wide. A critter is drawn at 60 normally and 90 when selected, and is
        // hidden beyond 900.
        Selector.scroll = sr; Selector.boxWidth = 200; Selector.characterSize = 60; Selector.selectedCharacterSize = 90;
        Selector.growSize = 200; Selector.selectedCharDepth = -100; Selector.unselectedCharDepth = 0; Selector.characterHideDistance = 900;
        Selector.nameText = Label("Name", select);
        Button selectButton = Btn("Select", select, Selector.Select);
        Selector.characterSelectedButton = selectButton.gameObject;
        // The locked panel's button calls the same Select method as the select button.
        GameObject locked = UI("Locked", select).gameObject; locked.AddComponent<Text>(); locked.AddComponent<Button>().onClick.AddListener(Selector.Select);
        Selector.characterLockedButton = locked;
        Selector.objectivesNeededButton = Label("ObjectivesNeeded", select);
        Selector.selectPos = Vector2.zero; Selector.unselectedPos = Vector2.zero;
        // The normal list is the three-critter array. Star is the only objective critter and
        // Goldie the premium one.
        Selector.characters = Critters; Selector.objectiveCharacters = new[] { star }; Selector.premiumCharacter = goldie;
        Selector.premiumCharacterDescriptionBox = UI("PremiumDescription", select).gameObject;
        // The objective character interval is set to 3.
        Selector.objectiveCharacterInterval = 3;
        Selector.cagePrefab = Model("Cage", Prefabs.transform, Color.grey);
        Selector.characterNumber = Label("CharacterNumber", select);
        Selector.lockedColor = Color.black; Selector.unlockedColor = Color.white;
        Btn("Back", select, Gui.BackButton, am.MenuBackButtonSound); Btn("Back", credits, Gui.BackButton, am.MenuBackButtonSound);
        Btn("Shed", credits, share.ShareShed, am.MenuButtonSound); Btn("Dan", credits, share.ShareDan, am.MenuButtonSound);
        Btn("Greg", credits, share.ShareGreg, am.MenuButtonSound); Btn("James", credits, share.ShareJames, am.MenuButtonSound);
        Btn("Ed", credits, share.ShareEd, am.MenuButtonSound);
        GameObject parade = Obj("CritterParade", select, typeof(Animator));
        // The parade animator is declared with the trigger, state and timing names given here.
        parade.GetComponent<Animator>().Declare("Next", "Parade", 3f, "Idle", "FinishedAnimating", 3f);
        parade.AddComponent<CritterAnimator>().animTransform = Obj("Walker", parade.transform).transform;
        var falling = Obj("FallingCharacter", select).AddComponent<FallingCharacter>();
        falling.fallFrom = Obj("FallFrom", select).transform; falling.fallTo = Obj("FallTo", select).transform;
        // The fall starts 300 above the FallTo point, because FallTo stays at the screen's origin.
        falling.fallFrom.localPosition = new Vector3(0, 300, 0); falling.fallTime = 1; falling.waitForFall = 0.5f; falling.tintColor = Color.grey;

        // Coins collected
        var coins = Game.gameObject.AddComponent<CoinsCollected>();
        // Coins tick up 5 at a time every 0.02 seconds, and 100 coins unlock a critter.
        coins.coinsToUnlockChar = 100; coins.timeBetweenTicks = 0.02f; coins.coinsPerTick = 5; coins.flashTime = 0.5f;
        // Only the landscape menu gets the coin background image, but the texts of both menus are
        // updated.
        coins.displayTexts = coinTexts.ToArray(); coins.backgroundImage = UI("CoinsBackground", menu).gameObject.AddComponent<Image>();

        // Claw unlock
        GameObject claw = Obj("Claw", unlock, typeof(Animator));
        GameObject cable = Obj("Cable", claw.transform); GameObject clawHand = Obj("ClawHand", unlock);
        var clawAnim = claw.GetComponent<Animator>();
        clawAnim.Declare("Animate", "CraneAnimation", 3f, "Idle", "Grab", 1.5f);
        // The claw hand is a sibling under the unlock screen, not a child of the claw. Its follow
        // point is a child of the cable.
        var clawC = claw.AddComponent<Claw>(); clawC.clawTransform = clawHand.transform; clawC.followTransform = Obj("Follow", cable.transform).transform;
        var cu = unlock.gameObject.AddComponent<CharacterUnlocker>();
        // The unlock button's action is added before its sound.
        cu.unlockButton = Btn("Unlock", unlock, cu.Unlock, am.UnlockCharacterButtonSound).gameObject;
        cu.backButton = Btn("Back", unlock, Gui.BackButton, am.MenuBackButtonSound).gameObject;
        cu.cableTransform = cable.transform; cu.clawTransform = clawHand.transform; cu.clawLocalPos = new Vector3(0, -1, 0);
        cu.groundLocalPos = new Vector3(0, -5, 0); cu.nameTextPos = new Vector2(0.5f, 0.7f); cu.puffOfSmoke = smoke;
        cu.moneyCat = UI("MoneyCat", unlock).gameObject;
        var rope = Obj("Rope", unlock, typeof(LineRenderer)).AddComponent<RenderLine>();
        rope.noOfRopePoints = 2; rope.ropeMaterial = Mat("Rope", Color.black);
        // The rope is drawn between two points: one on the claw and one at the cable's end.
        rope.ropeNodes = new[] { Obj("RopeTop", claw.transform).transform, Obj("RopeEnd", cable.transform).transform };

        // Scratch-card unlock
        GameObject cardHolder = UI("CardHolder", unlock).gameObject;
        GameObject card = Obj("ScratchCard", cardHolder.transform, typeof(Animator), typeof(ScratchIt));
        // Three entries are declared on the scratch-card animator: Animate, the WaitingForReveal
        // state and Reset. Reset has no event name.
        card.GetComponent<Animator>().Declare("Animate", "OpeningPacket", 1f, "WaitingForReveal", "PackOpenParticles", 0.5f);
        card.GetComponent<Animator>().DeclareState("WaitingForReveal", 1f, "Finish", "NewCritterParticles", 0.2f);
        card.GetComponent<Animator>().Declare("Reset", "Start", 0f, null);
        var events = card.AddComponent<ScratchCardEvents>();
        events.packOpenParticles = Obj("PackOpenParticles", card.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>(); events.packOpenEmitCount = 20;
        events.newCritterParticles = Obj("NewCritterParticles", card.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>(); events.newCritterEmitCount = 30;
        var ncu = unlock.gameObject.AddComponent<NewCharacterUnlock>();
        // The scratch button's sound is added before the unlock action, the reverse of the claw's
        // unlock button.
        GameObject scratch = Btn("Scratch", unlock, am.UnlockCharacterButtonSound, ncu.Unlock).gameObject;
        // The buttons array groups the claw unlock button, the scratch button and the back button.
        ncu.scratchCard = card; ncu.scratchIt = card.GetComponent<ScratchIt>(); ncu.buttons = new[] { cu.unlockButton, scratch, cu.backButton };
        ncu.characterPos = Obj("CharacterPos", card.transform).transform; ncu.animateSpeed = 1; ncu.unlockedCharacterScale = 50;
        ncu.waitAfterReveal = 1; ncu.hideDistance = 1000; ncu.priceText = Label("Price", unlock);
        ncu.scratchTextRect = UI("ScratchText", unlock); ncu.nameText = Label("CardName", unlock); ncu.nameAnimateSpeed = 400;

        // Gift chest
        var ga = gift.gameObject.AddComponent<GiftAnimator>();
        ga.chest = Obj("Chest", gift, typeof(Animator));
        // The chest animator is declared with an Open trigger, the opening and opened states, and
        // a time of 1.
        ga.chest.GetComponent<Animator>().Declare("Open", "GiftChestOpening", 1f, "GiftChestOpened");
        ga.coinParticles = coinParticles; ga.bonusText = Label("Bonus", gift); ga.resetTransforms = new Transform[0];
        // The chest spins a full 360 degrees about y over 1 second, easing out with overshoot,
        // then waits 1 second.
        ga.targetRotation = new Vector3(0, 360, 0); ga.spinTime = 1; ga.finishWaitTime = 1; ga.easeType = iTween.EaseType.easeOutBack;

        // Objective critter
        var ocu = objChar.gameObject.AddComponent<ObjectiveCharacterUnlocker>();
        // The objective critter unlock animates over 2 seconds, then waits 1.
        ocu.animTime = 2; ocu.finishWait = 1; ocu.easeType = iTween.EaseType.easeOutQuad; ocu.unlockText = Label("UnlockText", objChar);
    }
}
