/*
 * Drives the game's screen flow and round logic as one static state machine that other scripts
 * read through the static properties. Awake stores the instance and subscribes handlers to events
 * from score, cube, GUI, ad, gift and character scripts. Most handlers only write nextState, add
 * score or switch GUI screens. Start caches defaults from the cube and sky, then launches FSM. FSM
 * runs the coroutine whose name matches the current State value until it ends, then reads
 * nextState again. Each state coroutine keeps looping until some handler changes nextState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Static events for other scripts; each raise below is guarded by a null check, so raising
    /// with no subscribers does nothing.
    /// </summary>
    public delegate void GameControllerEvent();
    public static event GameControllerEvent e_StartGame;
    public static event GameControllerEvent e_EndGame;    
    public static event GameControllerEvent e_ObjectiveCharacter;
    public static event GameControllerEvent e_EndTutorial;
    public static event GameControllerEvent e_RainingCoins;

    /// <summary>
    /// Only FSM assigns this, at the start of each state. Before FSM's first pass it holds the enum
    /// default, Gameplay.
    /// </summary>
    private static GameController.State currentState;

    /// <summary>
    /// Starts at Logo, so Logo is the first state FSM runs. Handlers write this, and the running
    /// state coroutine notices the change on its next frame.
    /// </summary>
    private static GameController.State nextState = State.Logo;

    public static GameController.State CurrentState {
        get { return currentState; }
    }

    /// <summary>
    /// Recomputed every frame in Update.
    /// </summary>
    private static bool controlsPressed = false;

    public static bool ControlsPressed {
        get { return controlsPressed; }
    }

    /// <summary>
    /// Filled by reference in Menu through NewObjectiveCharacter, then unlocked in
    /// HandleObjectiveAnimationFinished.
    /// </summary>
    private static GameObject objectiveCharacter;

    public static GameObject ObjectiveCharacter {
        get { return objectiveCharacter; }
    }

    /// <summary>
    /// True only from the start of Tutorial until its four steps are done.
    /// </summary>
    private static bool playingTutorial = false;

    public static bool PlayingTutorial {
        get { return playingTutorial; }
    }

    /// <summary>
    /// Set in Awake, so it holds whichever GameController ran Awake last.
    /// </summary>
    public static GameController instance {
        get;
        private set;
    }

    /// <summary>
    /// skyRenderer and cloudMaterial are restyled per character in CustomAttributes.
    /// </summary>
    public Renderer skyRenderer;
    public Material[] cloudMaterial;
    public Material[] fadeMaterials;
    public UnitySampleAssets.ImageEffects.EdgeDetectEffect edgeDetect;
    public float defaultEdgeDetectThreshold;

    private CubeController cubeController;
    /// <summary>
    /// Captured in Start so CustomAttributes can restore the cube's clip and the sky material when
    /// a character has no override.
    /// </summary>
    private AudioClip defaultJumpClip;
    private Material skyMaterialDefault;
    /// <summary>
    /// Mirrors the stored "playTutorial" pref: true while it reads 0, and cleared when Tutorial
    /// completes.
    /// </summary>
    private bool playTutorial;
    private bool menuTutorial;
    /// <summary>
    /// Tutorial step index from 0 to 4. HandleHazardCollision also uses it to show the current
    /// step's screen again.
    /// </summary>
    private int tutorialStep;
    /// <summary>
    /// Score captured at a hazard hit, then credited as coins 0.3 s into the Menu state.
    /// </summary>
    private int addCoinsAmount;

    /// <summary>
    /// Seconds KillCoins waits before stopping the coin spawner.
    /// </summary>
    public float rainingCoinsLength;
    private float rainingTimer;
    public GameObject rigidCoin;
    /// <summary>
    /// Lets only the first Menu entry without a new objective character wait one extra frame.
    /// </summary>
    private bool guiSetupWait = true;

    /// <summary>
    /// Handles to the running coroutines, kept so a new barrage or the end of Gameplay can stop
    /// them.
    /// </summary>
    private IEnumerator RainingCoinsInstance;
    private IEnumerator KillCoinsInstance;

    /// <summary>
    /// Each name must match a coroutine method in this class exactly, because FSM starts states by
    /// name.
    /// </summary>
    public enum State {
        Gameplay, Menu, Tutorial, Logo, MenuTutorial,
    }       

    /// <summary>
    /// Subscribing in Awake puts the handlers in place before the Start methods of objects loaded
    /// with the scene run.
    /// </summary>
    void Awake() {
        instance = this;

        ComboSystem.e_NewScore += HandleNewScore;
        ComboSystem.e_LongJump += HandleLongJump;
        ComboSystem.e_BounceBonus += HandleBounceBonus;
        CubeController.e_HazardCollision += HandleHazardCollision;
        CubeController.e_SetAttributes += CustomAttributes;
        NewGUI.e_Play += HandlePlay;
        GiftAnimator.e_AnimationFinished += HandleGiftAnimationFinished;

        ObjectiveCharacterUnlocker.e_Finished += HandleObjectiveAnimationFinished;
        CharacterSelector.e_SelectCharacter += HandleSelectCharacter;
        Settings.e_PlayTutorial += HandlePlayTutorial;
        Settings.e_PlayMenuTutorial += HandleMenuTutorial;
        AdHandler.e_AdFinished += HandleAdFinished;
        Notifications.e_AdClicked += HandleAdClicked;
        Notifications.e_FreeGift += HandleFreeGift;
        Claw.e_Grabbed += HandleClawGrab;
        DirectionalLight.e_Reset += HandleLightReset;
        ggGifts.e_giftClosed += HandleGGClosed;
        LogoAnimationController.e_animationFinished += HandleLogoAnimationFinished;
        ComboSystem.e_MegaBarrage += MegaBarrage;
    }

    /// <summary>
    /// Stops any rain and its timer that are already running before starting a fresh pair. A second
    /// barrage therefore restarts the full rainingCoinsLength instead of adding a second spawner.
    /// </summary>
    private void MegaBarrage(int scoreAmount, Vector3 position) {
        if(RainingCoinsInstance != null) StopCoroutine(RainingCoinsInstance);
        if(KillCoinsInstance != null) StopCoroutine(KillCoinsInstance);
        if (e_RainingCoins != null) e_RainingCoins();
        RainingCoinsInstance = RainingCoins();
        StartCoroutine(RainingCoinsInstance);
    }

    void Start() {
        // GetInt returns 0 for a missing key, so a first run plays the tutorial.
        playTutorial = PlayerPrefs.GetInt("playTutorial") == 0 ? true : false;

        // Needs a CubeController in the scene that has an AudioSource. Its current clip becomes
        // the default jump sound.
        cubeController = FindObjectOfType<CubeController>();
        defaultJumpClip = cubeController.GetComponent<AudioSource>().clip;

        skyMaterialDefault = skyRenderer.material;

        GameObject selectedCharacter = CharacterSelector.instance.GetSelectedCharacter();

        CharacterSelector.instance.Select(CharacterSelector.instance.GetSelectedCharacter());

        // Started last, after every field the states use has been set.
        StartCoroutine(FSM());
    }

    /// <summary>
    /// Starts its own stop timer, then spawns coins until stopped. Each coin appears just above the
    /// top edge (1.02 × height) at a random x in the middle 75% of the width. For example, on an
    /// 800 px wide screen x falls between 100 and 700. Coins come every 0.05 to 0.12 s.
    /// </summary>
    private IEnumerator RainingCoins() {
        KillCoinsInstance = KillCoins();
        StartCoroutine(KillCoinsInstance);
        while (true) {
            Vector3 screenPosition = Camera.main.ScreenToWorldPoint(new Vector3(Random.Range(Screen.width * 0.125f, Screen.width * 0.875f), Screen.height * 1.02f, 0));
            GameObject coinCache = (GameObject)Instantiate(rigidCoin, new Vector3(screenPosition.x, screenPosition.y, -59f), Quaternion.identity);
            // A small downward push. The Rigidbody2D's physics carries the fall from there.
            coinCache.GetComponent<Rigidbody2D>().AddForce(Vector3.down * 1.675f);
            yield return new WaitForSeconds(Random.Range(0.05f, 0.12f));
        }
    }
    private IEnumerator KillCoins() {
        yield return new WaitForSeconds(rainingCoinsLength);
        if (RainingCoinsInstance != null) StopCoroutine(RainingCoinsInstance);
    }

    /// <summary>
    /// The first score of a round turns on obstacle spawning. The "+N" text then appears at the
    /// scoring point converted to screen space.
    /// </summary>
    private void HandleNewScore(int scoreAmount, Vector3 position) {
        if (!ObstacleSpawner.spawning) {
            ObstacleSpawner.spawning = true;
        }
        Score.UpdateScore(scoreAmount);
        
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(position);
        NewGUI.instance.NewFloatingText(screenPosition, "+" + scoreAmount);        
    }

    private void HandleLongJump(int bonusAmount) {
        // Bonus text sits centred horizontally, 20% of the screen height up from the bottom.
        Vector2 screenPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.2f);
        NewGUI.instance.NewFloatingText(screenPosition, "+" + bonusAmount + " LONG JUMP BONUS", 1f);
        Score.UpdateScore(bonusAmount);
    }

    private void HandleBounceBonus(int bonusAmount) {
        Vector2 screenPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.2f);
        NewGUI.instance.NewFloatingText(screenPosition, "+" + bonusAmount + " BOUNCE BONUS", 1f);
        Score.UpdateScore(bonusAmount);
    }

    /// <summary>
    /// The score is captured before anything else so Menu can credit it as coins. In the tutorial,
    /// the cube is reset and the current step's screen (tutorialStep + 1, the same index Tutorial
    /// uses) is shown again, so the state stays Tutorial. Otherwise Menu is requested, which ends
    /// the Gameplay loop.
    /// </summary>
    private void HandleHazardCollision() {
        addCoinsAmount = Score.CurrentScore;

        CubeController.SetState(CubeController.State.Inactive);
        ObstacleSpawner.spawning = false;
        ObstacleController.DestroyAll();

        Settings.FirstGameOff();

        if(playTutorial) {
            cubeController.ResetPosition();
            NewGUI.instance.ShowPreGameScreen(tutorialStep + 1);
        } else {
            nextState = State.Menu;
        }
    }

    private void HandlePlay() {
        // Play leads to the tutorial until it has been completed once.
        nextState = playTutorial ? State.Tutorial : State.Gameplay;
    }

    private void HandlePlayTutorial() {
        playTutorial = true;
        nextState = State.Tutorial;
        // Forces a replay, then presses Play through the GUI.
        NewGUI.instance.PlayButton();
    }

    private void HandleMenuTutorial() {
        menuTutorial = true;
        nextState = State.MenuTutorial;
    }

    private void HandleLightReset() {
        Attributes atts = CharacterSelector.instance.GetSelectedCharacter().GetComponent<Attributes>();
        // Color.clear means the character has no custom light colour, so white is used.
        DirectionalLight.instance.SetColor(atts.directionalLightCustomColour == Color.clear? Color.white : atts.directionalLightCustomColour);
    }

    /// <summary>
    /// The cube always takes the new character. The GUI returns to the main menu only when no
    /// unlock animation is running and the logo is not showing.
    /// </summary>
    private void HandleSelectCharacter(GameObject selectedCharacter) {
        cubeController.SetCharacter(selectedCharacter);
        cubeController.ResetPosition();
        if(NewCharacterUnlock.animating || CharacterUnlocker.UnlockInProgress || NewGUI.currentState == NewGUI.State.Logo) return;
        NewGUI.SetState(NewGUI.State.MainMenu);
    }

    private void HandleClawGrab() {
        // Starts as true and is passed by reference, so UnlockRandomCharacter can report whether
        // the unlocked character is new.
        bool newCharacter = true;
        GameObject newCharacterObject = Instantiate(CharacterSelector.instance.UnlockRandomCharacter(ref newCharacter));
        CharacterUnlocker.instance.AnimateUnlockedCharacter(newCharacterObject, newCharacter);
    }

    private void HandleAdFinished() {
        // The gift screen plays GiftAnimator, which credits this amount when it finishes.
        GiftAnimator.SetAmount(AdHandler.AdReward);
        NewGUI.SetState(NewGUI.State.GiftAnimation);  
    }

    private void HandleObjectiveAnimationFinished() {
        CharacterSelector.instance.UnlockCharacter(objectiveCharacter);
    }

    private void HandleAdClicked() {
        AdHandler.instance.Play();
    }

    private void HandleGGClosed() {
    }

    private void HandleFreeGift() {
        GiftAnimator.SetAmount(Notifications.instance.freeGiftReward);
        NewGUI.SetState(NewGUI.State.GiftAnimation);
    }

    private void HandleGiftAnimationFinished() {
        // Once a gift animation ends, an external gift is opened if it is ready.
        if(ggGifts.isReady) ggGifts.use.OpenGift();
    }

    private void HandleLogoAnimationFinished() {
        nextState = GameController.State.Menu;
    }

    /// <summary>
    /// In each attribute, Color.clear or null means "use the default". The light fades to a custom
    /// colour but snaps back to white. Cloud materials become the custom colour or white. The sky
    /// and jump clip fall back to the values cached in Start.
    /// </summary>
    private void CustomAttributes(Attributes newAtts) {
        if (newAtts.directionalLightCustomColour != Color.clear) {
            DirectionalLight.instance.LerpColor(newAtts.directionalLightCustomColour);
        } else {
            DirectionalLight.instance.SetColor(Color.white);
        }

        for(int i = 0; i < cloudMaterial.Length; i++) {
            cloudMaterial[i].color = newAtts.cloudMaterialCustomColour == Color.clear ? Color.white : newAtts.cloudMaterialCustomColour;
        }

        //Don't change this, if the character has no custom material.
        if ((newAtts.customBackgroundMaterial != null)) {
            skyRenderer.material = newAtts.customBackgroundMaterial;
        } else {
            skyRenderer.material = skyMaterialDefault;
        }

        // If it has a custom sound set the audio clip appropriately.
        if ((newAtts.jumpClip != null)) {
            cubeController.GetComponent<AudioSource>().clip = newAtts.jumpClip;
        } else {
            cubeController.GetComponent<AudioSource>().clip = defaultJumpClip;
        }
    }

    void Update() {
        // True while mouse button 0 or Space is held, not only on the press frame.
        if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space)) {
            controlsPressed = true;
        } else {
            controlsPressed = false;
        }
    }

    /// <summary>
    /// The first yield delays the first state by one frame. Each pass starts the coroutine named
    /// after currentState and waits for it to return. For example, Logo runs until
    /// HandleLogoAnimationFinished sets Menu, and the next pass then starts Menu.
    /// </summary>
    private IEnumerator FSM() {
        yield return null;

        while (true) {
            currentState = nextState;
            yield return StartCoroutine(currentState.ToString());
        }
    }

    private IEnumerator Logo() {
        while (nextState == GameController.State.Logo) {
            yield return null;
        }
    }

    /// <summary>
    /// Shows the objective screen first if any slot is complete and waits for its animation. It
    /// then plays the objective character animation if NewObjectiveCharacter reports one. After
    /// that it sets up the main menu and its notifications.
    /// </summary>
    private IEnumerator Menu() {

        if(ObjectiveManager.instance.SlotOneComplete ||
            ObjectiveManager.instance.SlotTwoComplete ||
            ObjectiveManager.instance.SlotThreeComplete) {
            NewGUI.SetState(NewGUI.State.ObjectiveScreen);
            while(NewGUI.Animating) yield return null;
        }
        
        if(CharacterSelector.instance.NewObjectiveCharacter(ref objectiveCharacter)) {
            if(e_ObjectiveCharacter != null) e_ObjectiveCharacter();
            NewGUI.SetState(NewGUI.State.ObjectiveCharacterAnimation);
            while(NewGUI.currentState == NewGUI.State.ObjectiveCharacterAnimation) yield return null;
        }else if(guiSetupWait) {
            guiSetupWait = false;
            yield return null;
        }

        NewGUI.SetState(NewGUI.State.MainMenu);
        Notifications.instance.CheckForNotifications();
        NewGUI.instance.GiftShown(Notifications.instance.giftShown);
        NewGUI.instance.AdvertShown(Notifications.instance.adShown);
        NewGUI.instance.CountdownShown(Notifications.instance.countdownShown);
        cubeController.SetCharacter(CharacterSelector.instance.GetSelectedCharacter());
        // The countdown runs only when the notifications asked to show it.
        if(Notifications.instance.countdownShown) Notifications.instance.StartCountdown();

        // The coins from the last round are credited 0.3 s after the main menu appears.
        yield return new WaitForSeconds(0.3f);
        if (addCoinsAmount > 0) CoinsCollected.Add(addCoinsAmount);

        while (nextState == GameController.State.Menu) {
            yield return null;
        }
    }

    /// <summary>
    /// Opens every closed settings tray and highlights the instructions, using the portrait or
    /// landscape target. It stays in this state until the highlight ends.
    /// </summary>
    private IEnumerator MenuTutorial() {
        addCoinsAmount = 0; // the last game's coins were added on the way into the menu
        for (int i = 0; i < NewGUI.instance.settingsTrays.Length; i++) {
            if (!NewGUI.instance.settingsTrays[i].Open) NewGUI.instance.settingsTrays[i].Switch();
        }
        NewGUI.instance.HighlightGUIObject(NewGUI.PortraitMode ? NewGUI.instance.portraitInstructonsHighlight : NewGUI.instance.instructionsHighlight, NewGUI.instance.ggVaultIntructionText);

        while (NewGUI.highlighting) {
            yield return null;
        }

        menuTutorial = false;
        if (nextState == State.MenuTutorial) nextState = State.Menu; // a Play pressed meanwhile goes on
    }

    /// <summary>
    /// Resets the score and parks the cube at its start position behind pre-game screen 0.
    /// Recording starts only when the helper is ready, recording is supported and the helper's
    /// recording flag is set.
    /// </summary>
    private IEnumerator Gameplay() {
        Score.Reset();

        CubeController.SetState(CubeController.State.Inactive);
        cubeController.ResetPosition();

        NewGUI.SetState(NewGUI.State.Gameplay);
        NewGUI.instance.ShowPreGameScreen(0);

        if(EveryplayHandler.IsReady && Everyplay.IsRecordingSupported()) {
            if(EveryplayHandler.IsRecording) Everyplay.StartRecording();
        }

        // Waits for a fresh press, not a held button.
        while (!Input.GetMouseButtonDown(0) && !Input.GetKeyDown(KeyCode.Space)) {
            yield return null;
        }

        // Clears obstacles left over from the previous round before the cube starts jumping.
        ObstacleController.DestroyAll();
        CubeController.SetState(CubeController.State.Jumping);
        NewGUI.instance.HidePreGameScreens();
        NewGUI.instance.ShowPauseButton();
        if(e_StartGame != null) e_StartGame();        

        // Runs until a hazard hit requests Menu. Each press asks for a jump unless the cube is in
        // game over, stunned or the game is paused.
        while (nextState == State.Gameplay) {          
            if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
                if(CubeController.CurrentState != CubeController.State.Gameover &&
                    CubeController.CurrentState != CubeController.State.Stunned &&
                    !NewGUI.isPaused) {
                    // Waiting to the end of the frame lets the pause button register this frame's
                    // press first, so a tap on pause does not also make the cube jump.
                    yield return new WaitForEndOfFrame();
                    if(!NewGUI.PauseButtonDown) CubeController.SetState(CubeController.State.Jumping);
                }
            }
            yield return null;
        }

        // After the round the score is reported, achievement 0 is unlocked, e_EndGame is raised,
        // and the coin rain and recording stop.
        SocialAPI.instance.ReportScore(Score.CurrentScore);
        SocialAPI.instance.UnlockAchievement(0);

        if(e_EndGame != null) e_EndGame();

        if(RainingCoinsInstance != null) StopCoroutine(RainingCoinsInstance);
        if(Everyplay.IsRecording()) Everyplay.StopRecording();

    }

    /// <summary>
    /// Collectibles stay off and are cleared while the steps run. The first tap starts the cube,
    /// just as in Gameplay.
    /// </summary>
    private IEnumerator Tutorial() {
        Score.Reset();
        playingTutorial = true;

        CubeController.SetState(CubeController.State.Inactive);
        cubeController.ResetPosition();

        CollectibleSpawner.SetSpawning(false);
        Collectible.DestroyAll(); // in case of tutorial replay
        tutorialStep = 0;

        NewGUI.SetState(NewGUI.State.Gameplay);
        NewGUI.instance.ShowPreGameScreen(0);

        while (!Input.GetMouseButtonDown(0) && !Input.GetKeyDown(KeyCode.Space)) {
            yield return null;
        }

        CubeController.SetState(CubeController.State.Jumping);
        NewGUI.instance.HidePreGameScreens();

        // This is kind of a hack; we want the box to jump a few times before the tutorial starts
        float timer = 0;
        // About one second of free jumping; each press during it jumps again.
        while(timer <= 1) {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
                CubeController.SetState(CubeController.State.Jumping);
            }
            timer += Time.deltaTime;
            yield return null;
        }

        // Four steps, with time limits of 2, 2, 1.5 and 1 s. Each step freezes the cube and shows
        // screen step + 1 (1 to 4). It waits at least 0.5 s and then for a press. Step 3 turns
        // collectibles back on and raises e_EndTutorial.
        int tutorialStepTotal = 4;
        while (tutorialStep < tutorialStepTotal) {
            float waitTime = 1;

            switch (tutorialStep) {
                case 0:
                    waitTime = 2;
                    break;
                case 1:
                    waitTime = 2;
                    break;
                case 2:
                    waitTime = 1.5f;
                    break;
                default:
                    break;
            }

            CubeController.SetState(CubeController.State.Inactive);

            NewGUI.instance.ShowPreGameScreen(tutorialStep + 1);


            if(tutorialStep == 3) {
                CollectibleSpawner.SetSpawning(true);
                if (e_EndTutorial != null) e_EndTutorial();
            }

            yield return new WaitForSeconds(0.5f);

            while (!Input.GetMouseButtonDown(0) && !Input.GetKeyDown(KeyCode.Space)) {
                yield return null;
            }

            CubeController.SetState(CubeController.State.Jumping);
            NewGUI.instance.HidePreGameScreens();
            // The height where the jump started, used to detect the landing.
            Vector3 jumpStartPos = cubeController.transform.position;

            // After 0.1 s the cube has left its start height, so the loop below does not end at
            // once.
            yield return new WaitForSeconds(0.1f);
            timer = 0f;
            // The step ends at its time limit or when the cube drops to or below its start height.
            // For step 2, this means at most 1.5 s after the 0.1 s delay. Presses in this window
            // jump again.
            while (timer <= waitTime && cubeController.transform.position.y > jumpStartPos.y) {
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
                    CubeController.SetState(CubeController.State.Jumping);
                }

                timer += Time.deltaTime;
                yield return null;
            }

            tutorialStep++;
        }

        // Storing 1 means the next HandlePlay goes to Gameplay, and a hazard hit from now on goes
        // to Menu.
        PlayerPrefs.SetInt("playTutorial", 1);
        playTutorial = false;
        playingTutorial = false;        

        // Free play until a handler changes the state.
        while (nextState == GameController.State.Tutorial) {
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space)) {
                CubeController.SetState(CubeController.State.Jumping);
            }

            yield return null;
        }
    }
}
