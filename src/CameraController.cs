/*
 * Drives the camera as a coroutine state machine: each state is a coroutine whose name matches the
 * State value, and FSM reads the next state each time one ends. In Gameplay the camera eases from
 * its current view to the player and zoom, then moves its parent every frame so the player sits
 * between two screen positions chosen by where the player stands inside the bounds rectangle. Each
 * frame the background is rescaled in step with the orthographic size, and the bounds are exposed
 * statically to other scripts.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{

    public static CameraController instance;

    public delegate void CameraEvent();

    public static event CameraEvent LeftSubPanel;

    public float transitionTime = 0f;

    public Transform backgroundTransform;
    
    //start pos of game camera
    public Transform gameplayPos;

    //game camera zoom
    public float gameplayZoom;
    public float gameplayZoomPortrait;

	public float mainMenuZoomPortrait;

    //Gameplay target
    public Transform playerTransform;

    public Transform bottomLeftBounds, topRightBounds;

    public Vector2 characterBottomLeftPos, characterTopRightPos;
    public SubMenu[] subMenuPositions;
    public float backTimer;

    public enum State { MainMenu, SubMenu, Gameplay };

    static State currentState;

    public static State CurrentState { get { return currentState; } }

    /// <summary>
    /// SetState only writes this; the change takes effect when the running state coroutine returns
    /// and FSM reads it again.
    /// </summary>
    static State nextState = State.Gameplay;    //static nextstate so changing at anypoint in appication works

    float mainMenuZoom;             //original main menu camera zoom

    Vector3 mainMenuPos, backgroundTransformProportion;

    Camera camera;

    bool scaleBackground = true;

    public GameObject cameraParent;

    public Vector3 desiredPos;

    public float camSpeed;

    static bool init;

    public static bool Init { get { return init; } }

    void Awake()
    {
        instance = this;
        

        camera = GetComponent<Camera>();
        camera.orthographic = true;

        mainMenuZoom = camera.orthographicSize;
        mainMenuPos = transform.position;

        transform.position = gameplayPos.position;
        camera.orthographicSize = gameplayZoom;


        transform.position = mainMenuPos;
        camera.orthographicSize = mainMenuZoom;

        // Background scale per unit of orthographic size, taken at main-menu zoom; e.g. a scale of
        // 20 at size 10 gives 2, so size 5 later yields a scale of 10.
        backgroundTransformProportion = backgroundTransform.localScale / camera.orthographicSize;

    }

    void Start()
    {
        StartCoroutine(FSM());
    }

    static Vector3 bottomLeft, topRight;

    /// <summary>
    /// Both properties read the bound transforms through instance, so they are valid only after
    /// this component's Awake has run.
    /// </summary>
    public static Vector3 BottomLeft {
        get {
            return instance.bottomLeftBounds.position;
        }
    }

    public static Vector3 TopRight{
        get {
            return instance.topRightBounds.position;
        }
    }

    void Update()
    {
        bottomLeft = bottomLeftBounds.position;
        topRight = topRightBounds.position;
        
        if (scaleBackground)
        {
            backgroundTransform.localScale = backgroundTransformProportion * camera.orthographicSize;
        }
    }

    public static void SetState(State newState)
    {
        nextState = newState;
    }

    IEnumerator FSM()
    {
        while (true)
        {
            currentState = nextState;
            yield return StartCoroutine(currentState.ToString());
        }
    }

    IEnumerator Gameplay()
    {
        init = true;
        float timer = 0;

        Vector3 startPos = transform.position;
        float startZoom = camera.orthographicSize;

        // With transitionTime at its default 0 the loop is skipped, so no division by zero occurs
        // and the zoom is set directly below.
        while (timer < transitionTime)
        {
            transform.position = Vector3.Lerp(startPos, playerTransform.position, timer / transitionTime);

            camera.orthographicSize = Mathf.Lerp(startZoom, NewGUI.PortraitMode ? gameplayZoomPortrait : gameplayZoom, timer / transitionTime);

            timer += Time.deltaTime;
            yield return null;
        }

        transform.position = Vector3.MoveTowards(transform.position, new Vector3(playerTransform.position.x, playerTransform.position.y, gameplayPos.position.z), Time.fixedDeltaTime * camSpeed);

        camera.orthographicSize = NewGUI.PortraitMode ? gameplayZoomPortrait : gameplayZoom;

        float boundsWidth = topRightBounds.position.x - bottomLeftBounds.position.x;
        float boundsHeight = topRightBounds.position.y - bottomLeftBounds.position.y;
		// Calculates the bottom left position of the camera. It's then relative to the transforms pos
		Vector3 bl = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * characterBottomLeftPos.x, Screen.height * characterBottomLeftPos.y, -40f));
        // bl and tr are offsets from a world point on screen to the camera; adding one to the
        // player's position puts the camera where the player would appear at that screen fraction.
        bl = transform.position - bl;
        
		// Calculates top right position of camera relative to transform's pos
		Vector3 tr = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * characterTopRightPos.x, Screen.height * characterTopRightPos.y, -40f));
        tr = transform.position - tr;

        // Init stays true from the start of Gameplay until these offsets are computed.
        init = false;

        transform.localPosition = Vector3.zero;

        while (nextState == State.Gameplay)
        {
			//Finds the x and y proportions of the larger world quadrant compared to the player position (between 0 and 1)
            float xProportion = (playerTransform.position.x - bottomLeftBounds.position.x) / boundsWidth;
            // Example: bounds x from -10 to 10 and player at x 5 give 0.75, so the x offset lies
            // three quarters of the way from bl.x to tr.x; Mathf.Lerp clamps, so a player past the
            // bounds gets the corner offset.
            float yProportion = (playerTransform.position.y - bottomLeftBounds.position.y)/boundsHeight;

            //Lerps the corner positions to create the desired pos
            desiredPos = playerTransform.position + new Vector3(Mathf.Lerp (bl.x,tr.x,xProportion), Mathf.Lerp(bl.y,tr.y,yProportion),gameplayPos.position.z);
            // The parent moves, not the camera, whose local position was zeroed; each step is
            // capped at camSpeed units per second.
            transform.parent.position = Vector3.MoveTowards(transform.parent.position, desiredPos, Time.deltaTime * camSpeed);

            camera.orthographicSize = NewGUI.PortraitMode ? gameplayZoomPortrait : gameplayZoom;

            yield return null;
        }


    }
}
