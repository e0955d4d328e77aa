/*
 * Drives a returning player's scene frame by frame and checks that audio, lighting, clouds, sky,
 * camera and character animation react to menu clicks, collectibles, hazards and the end of a run.
 * Both tests begin with Returning, which seeds Unity's random generator and marks the tutorial as
 * played before the scene starts, so each run sees the same spawns and skips the tutorial. The
 * sound test goes from the menus through a coin chain, a balloon, a bonus coin, a plane hit and
 * the run's end, then turns sound off and replays. The life test unlocks characters, visits
 * character select and plays a run. Each test asserts that Host.Errors is still zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SoundAndLifeTests
{
    /// <summary>
    /// Searches inactive objects too, because of the true argument, and returns the first match by
    /// object name; First throws when nothing matches, so a renamed object fails the test here.
    /// </summary>
    static T One<T>(MainScene s, string name) where T : Component =>
        s.Root.GetComponentsInChildren<T>(true).First(c => c.name == name);

    static MainScene Returning()
    {
        // Seed 1 fixes UnityEngine.Random, so spawn order and picked sounds repeat from run to
        // run.
        UnityEngine.Random.InitState(1);
        Fresh.Reset();
        // The flag is written and saved before Fresh.Start so that it is already in place when the
        // scene starts.
        PlayerPrefs.SetInt("playTutorial", 1);
        PlayerPrefs.Save();
        return Fresh.Start(3);
    }

    // Five coins in one jump: a chain of five.
    static void Coins(MainScene s)
    {
        // The mouse is held for 0.05 s before the coins appear, so the jump is already under way
        // when all five are spawned on the critter in a single frame.
        Input.PressMouse(0);
        Host.Run(0.05f);
        for (int i = 0; i < 5; i++) s.CoinPrefab.Spawn(s.Cube.transform.position, Quaternion.identity);
        Host.Run(0.1f);
        Input.ReleaseMouse(0);
    }

    [Fact]
    public void SoundFollowsTheGame()
    {
        MainScene s = Returning();
        AudioManager am = AudioManager.instance;
        // Music and effects are separate sources found by name, so a clip change on one never
        // shows up on the other.
        AudioSource music = One<AudioSource>(s, "Music"), sfx = One<AudioSource>(s, "SFX");
        Assert.True(music.clip == am.mainMenuMusic && music.isPlaying);
        Assert.True(am.ambientSource.clip != null && am.ambientSource.isPlaying, "the ambience plays");
        AudioSource note = One<AudioSource>(s, "Notification");
        AudioSource critter = s.Cube.currentCharacter.GetComponent<AudioSource>();
        // Waits up to 60 × 0.2 s = 12 s of game time for the menu critter's own source to start.
        for (int i = 0; i < 60 && !critter.isPlaying; i++) Host.Run(0.2f);
        Assert.Contains(critter.clip, s.Cube.currentCharacter.GetComponent<Attributes>().ambientSounds);
        Fresh.Click("CharacterSelect");
        Assert.Equal(am.subMenuMusic[0], music.clip);
        Assert.Equal(am.menuButtonClip, note.clip);
        Fresh.Click("Back");
        Assert.Equal(am.mainMenuMusic, music.clip);
        Assert.Equal(am.menuBackButtonClip, note.clip);
        Fresh.Click("Vault", 0);
        Assert.Equal(am.iconPopClip, note.clip);
        Fresh.Click("Play", 0.1f);
        // Sampled 0.1 s after Play, the game music is still below 0.8; after one more second it
        // must sit at exactly 0.8, so the fade-in has to finish within about a second.
        Assert.True(sfx.clip == am.transitionToGameClip && music.clip == am.gamePlayMusic && music.volume < 0.8f);
        Host.Run(1);
        Assert.Equal(0.8f, music.volume, 3);
        Fresh.Tap(0.1f);
        Coins(s);
        // Indexed by chain length. For example, a chain of 5 reads steps[5] = 2, so the expected
        // pitch is 1 + 2·semiTone.
        float[] steps = { -3, -1, 0, 1, 1.5f, 2, 3, 3.5f, 4, 4.5f, 5, 5.5f, 6, 7, 8, 8.5f };
        Assert.True(ComboSystem.CurrentChain >= 5 && sfx.clip == am.coinClip && sfx.isPlaying);
        // Math.Min caps the index at 15, the last entry, so any chain longer than 15 reuses 8.5.
        float step = steps[System.Math.Min(ComboSystem.CurrentChain, 15)];
        Assert.Equal(1 + am.semiTone * step, sfx.pitch, 3);
        // With step 2, 2^(2/12) ≈ 1.12, and both values are rounded to one decimal place, so
        // semiTone must keep the linear pitch close to the musical one.
        Assert.Equal(Mathf.Pow(2, step / 12), sfx.pitch, 1); // semitones up from 1
        // The balloon is placed 1.2 units below the critter and the plane 1.2 units above it,
        // close enough to hit within 0.1 s.
        s.BalloonPrefab.Spawn(s.Cube.transform.position - new Vector3(0, 1.2f, 0), Quaternion.identity);
        Host.Run(0.1f);
        Assert.Equal(am.loonBounceClip, sfx.clip);
        s.CoinPrefab.Spawn(s.Cube.transform.position, Quaternion.identity);
        Host.Run(0.1f);
        Assert.Equal(am.bonusCoinClip, sfx.clip);
        s.PlanePrefab.Spawn(s.Cube.transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
        Host.Run(0.1f);
        Assert.Equal(am.planeHitClip, sfx.clip);
        bool lightning = false;
        // Allows up to 1200 frames of 1/60 s, about 20 s. Lightning is checked on every frame
        // because a later sound can replace the clip before the loop ends.
        for (int i = 0; i < 1200 && GameController.CurrentState != GameController.State.Menu; i++) // bounces on balloons included
        {
            Host.Frame(1 / 60f);
            lightning |= sfx.clip == am.lightningClip && sfx.isPlaying;
        }
        Host.Run(1);
        Assert.True(lightning && !music.isPlaying, "lightning, then the game music fades out");
        Assert.Contains(One<AudioSource>(s, "Plane").clip, s.Cube.currentCharacter.GetComponent<Attributes>().ambientSounds);
        Assert.Equal(0, Host.Errors);

        // Sound off: the toggle mutes every source and no event changes a clip.
        for (int i = 0; i < 10 && NewGUI.currentState != NewGUI.State.MainMenu; i++) Fresh.Tap();
        Host.Run(2);
        Fresh.Click("Sound");
        Assert.False(Settings.SoundOn);
        Fresh.Click("Play");
        // Without the true argument only active sources are included. The arrays are compared
        // element by element, so both the set and the hierarchy order must match.
        AudioClip[] before = s.Root.GetComponentsInChildren<AudioSource>().Select(a => a.clip).ToArray();
        Fresh.Tap(0.1f);
        Coins(s);
        Assert.Equal(before, s.Root.GetComponentsInChildren<AudioSource>().Select(a => a.clip).ToArray());
        Assert.All(s.Root.GetComponentsInChildren<AudioSource>(), a => Assert.Equal(0, a.volume));
        // Back in the menu the critter is a new copy of the one in its box, made while sound was on: still mute.
        Fresh.ToMenu();
        Host.Run(11);
        // A clip must be present, so the volume check below covers a critter that would otherwise
        // make a sound.
        Assert.NotNull(s.Cube.currentCharacter.GetComponent<AudioSource>().clip);
        Assert.All(s.Root.GetComponentsInChildren<AudioSource>(), a => Assert.Equal(0, a.volume));
    }

    [Fact]
    public void SceneLifeMovesFrameByFrame()
    {
        MainScene s = Returning();
        // Looks up the character copies under the selector by object name, inactive ones included.
        GameObject Copy(string n) => s.Selector.GetComponentsInChildren<Attributes>(true).First(a => a.name == n).gameObject;
        Light light = s.Root.GetComponentInChildren<Light>();
        Transform cloud = One<Transform>(s, "AmbientCloud0"), ship = One<Transform>(s, "Ship");
        Quaternion shipRot = ship.rotation;
        bool wrapped = false;
        // Each frame compares x before and after the step. Within at most 20 s, an x that grows
        // instead of shrinking means the cloud jumped back to the far side.
        for (int i = 0; i < 1200 && !wrapped; i++) { float x = cloud.localPosition.x; Host.Frame(1 / 60f); wrapped = cloud.localPosition.x > x; }
        Assert.True(wrapped, "wraps");
        Assert.NotEqual(shipRot, ship.rotation);
        Assert.Equal(3100, cloud.GetComponent<MeshRenderer>().sharedMaterial.renderQueue);
        Assert.True(s.Game.skyRenderer.sharedMaterial.GetTextureOffset("_MainTex").x > 0);
        Transform eye = s.Cube.currentCharacter.GetComponentsInChildren<Transform>().First(t => t.CompareTag("Eye"));
        float eyeMin = 1;
        // Tracks the smallest eye height over 360 frames (6 s); dipping below half scale counts as
        // a blink.
        for (int i = 0; i < 360; i++) { Host.Frame(1 / 60f); eyeMin = Mathf.Min(eyeMin, eye.localScale.y); }
        Assert.True(eyeMin < 0.5f, "blinks");

        GameObject puff = UnityEngine.Object.Instantiate(s.Prefabs.GetComponentsInChildren<CloudDissipate>(true)[0].gameObject);
        BackgroundAnimator sky = One<BackgroundAnimator>(s, "Main Camera");
        sky.cloudMaterials = sky.cloudMaterials.Append(sky.cloudMaterials[0]).ToArray(); // four cloud layers over two sky layers
        // Unlocking a character is expected to switch the sky layer texture and the camera's
        // colour lookup to that character's assets.
        CharacterSelector.instance.UnlockCharacter(Copy("Puff"));
        Host.Run(0.1f);
        Assert.Equal("PuffSky0", One<MeshRenderer>(s, "SkyLayer0").sharedMaterial.mainTexture.name);
        float skyAt = s.Game.skyRenderer.sharedMaterial.GetTextureOffset("_MainTex").x;
        Host.Run(0.1f);
        Assert.True(s.Game.skyRenderer.sharedMaterial.GetTextureOffset("_MainTex").x > skyAt, "the sky still scrolls");
        Assert.Equal("PuffLut", One<AmplifyColorEffect>(s, "Main Camera").LutTexture.name);
        CharacterSelector.instance.UnlockCharacter(Copy("Spike"));
        Host.Run(0.5f);
        // Halfway through, green lies strictly between Spike's 0.5 and 1. By 1.1 s it must equal
        // the target exactly, so the lerp has to finish within that time.
        Assert.True(light.color.g < 1 && light.color.g > 0.5f, "the light lerps");
        Host.Run(0.6f);
        Assert.Equal(new Color(1, 0.5f, 0.5f), light.color);

        Fresh.Click("CharacterSelect");
        Transform walker = One<Transform>(s, "Walker"), fall = One<Transform>(s, "FallingCharacter");
        Assert.Equal(1, walker.childCount); // one critter walks at a time
        // Spike does not walk; it appears under FallingCharacter instead. Only one of the other
        // two unlocked critters walks.
        Assert.True(walker.GetChild(0).name == "Fluffy(Clone)" || walker.GetChild(0).name == "Puff(Clone)");
        Assert.Equal("Spike(Clone)", fall.GetChild(0).name);
        Host.Run(0.2f);
        Assert.Equal(One<Transform>(s, "FallFrom").position, fall.GetChild(0).position);
        Animator parade = walker.parent.GetComponent<Animator>();
        // Waits up to 400 frames, about 6.7 s, for the walker's parent animator to reach the
        // Parade state.
        for (int i = 0; i < 400 && parade.GetCurrentAnimatorStateInfo(0).shortNameHash != Animator.StringToHash("Parade"); i++) Host.Frame(1 / 60f);
        Assert.Equal(Animator.StringToHash("Parade"), parade.GetCurrentAnimatorStateInfo(0).shortNameHash);
        Fresh.Click("Back");
        s.Gui.CharacterUnlock();
        Host.Run(0.1f);
        LineRenderer rope = One<LineRenderer>(s, "Rope");
        // The rope's second point is the rope end shifted by one unit along Vector3.forward.
        Assert.Equal(One<Transform>(s, "RopeEnd").position + Vector3.forward, rope.GetPosition(1));
        Fresh.Click("Back");
        Assert.False(One<Transform>(s, "RopeEnd").gameObject.activeSelf);

        Fresh.Click("Play");
        TrailRenderer trail = One<TrailRenderer>(s, "Trail");
        // A trail time of -1 before input, then 0.5 while the mouse is held.
        Assert.Equal(-1, trail.time);
        Transform body = s.Cube.currentCharacter.GetComponent<CharacterScript>().bits[0].transform;
        Input.PressMouse(0);
        Host.Run(0.2f);
        Assert.True(body.localEulerAngles.z > 1 && trail.time == 0.5f, "waggles, trail shows");
        for (int i = 0; i < 5; i++) s.CoinPrefab.Spawn(s.Cube.transform.position, Quaternion.identity);
        Host.Run(0.1f);
        Input.ReleaseMouse(0);
        ParticleSystem combo = One<ParticleSystem>(s, "ComboParticles");
        // After the five-coin chain, the combo particles emit at 20 and are tinted away from
        // white.
        Assert.True(combo.emissionRate == 20 && combo.startColor != Color.white);
        float cx = cloud.localPosition.x;
        Host.Run(0.3f);
        // The cloud's x stays exactly the same over 0.3 s of play, so ambient clouds must not move
        // during gameplay.
        Assert.Equal(cx, cloud.localPosition.x);
        Assert.Null(puff ? puff : null);
        BoundaryManager bm = s.Root.GetComponentInChildren<BoundaryManager>();
        // The camera's top-right bound must be parented under the boundary that is currently
        // active.
        Assert.Same(bm.currentBoundary.transform, CameraController.instance.topRightBounds.parent);
        Assert.Equal(CameraController.BottomLeft.x, One<Transform>(s, "Left").position.x);
        Transform rig = One<Transform>(s, "CameraRig");
        // The Vector2 conversion drops z, so only horizontal and vertical distance count.
        Assert.True(Vector2.Distance(rig.position, s.Cube.transform.position) < 3, "the camera follows");
        s.PlanePrefab.Spawn(s.Cube.transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
        Host.Run(0.2f);
        GameObject hat = s.Cube.currentCharacter.GetComponent<CharacterScript>().detatchables[0];
        // The plane hit must unparent the first detachable and give it a Rigidbody2D of its own.
        Assert.True(hat.transform.parent == null && hat.GetComponent<Rigidbody2D>() != null, "sheds its hat");
        Transform camera = One<Transform>(s, "Main Camera");
        Assert.NotEqual(Vector3.zero, camera.localPosition); // the hit shakes the camera
        bool black = false;
        // The light is sampled every frame because it turns black only for a moment before the
        // menu returns.
        for (int i = 0; i < 1200 && GameController.CurrentState != GameController.State.Menu; i++) { Host.Frame(1 / 60f); black |= light.color == Color.black; }
        Assert.True(black);
        Host.Run(1);
        Assert.Equal(Vector3.zero, camera.localPosition); // and it returns
        Assert.Equal(new Color(1, 0.5f, 0.5f), light.color);
        Assert.Equal(0, Host.Errors);
    }
}
