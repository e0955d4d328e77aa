/*
 * Sets up a plane obstacle each time it is enabled: it joins a static list that backs Count, then,
 * after the end of that frame, reads which side of x = 0 it is on to choose its facing, mirrors
 * its children and lays out a headlight line. Two coroutines then wait until the plane's front is
 * within one unit of the screen edge it enters from: HeadLight starts ApplyHeadlight, which raises
 * e_PlanePass and fades the headlight out, and CoinDrop releases a barrage of physics coins. The
 * IStun getters hand configured stun values to callers, and Squash turns the collider into a
 * trigger until the next enable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Plane : MonoBehaviour, IStun
{
    #region  TypeDelegate
    public delegate void PlaneEvent();
    public static event PlaneEvent e_coinFart;
    public static event PlaneEvent e_PlanePass;
    #endregion

    #region TypeProperty
    public int noOfLines;

    public float stunAmount;
    public float stunTime;
    public float stunFrameSkipTime;
    public float headlightExpandTime;
    public float headlightXPosOffset;
    public float segmentLength;
    public float spawnBackOffset;


    public float startSourceWidth;
    public float startEndWidth;
    public float endSourceWidth;
    public float endEndWidth;
    public float currentSource;
    public float currentEnd;
    public float fadeOutSpeed;
    private float headlightAlpha;
    private Color startColor;


    public float upForce;
    private float actualAlpha;
    private bool hasCoins;
    public GameObject rigidCoin;
    private GameObject ourCoin;
    private int iCache;
    public float coinFrequency;
    public int coinBarrageNo;

    private BoxCollider2D ourCollider;
    private Rigidbody2D rigidbody;
    public GameObject cloudParticles;
    public float cloudParticlesXOffset;

    public Material planeMaterial;
    public Color[] planeColors;

    public float extraCoinForce;

    #endregion

    #region members
    LineRenderer headlight;

    private Vector3 moveDir;
    private Vector3 moveCache;
    private Vector3 moveCacheTwo;

    private float fromValue;
    private float endWidth;

    private bool gotBig = false;
    private bool facingLeft;
    #endregion

    #region Properties

    public bool FacingLeft
    {
        get { return facingLeft; }
    }

    /// <summary>
    /// Holds the enabled planes: OnEnable adds and OnDisable removes, so Count is the number
    /// currently active, or 0 before any plane has been enabled.
    /// </summary>
    private static List<Plane> pool;
    public static int Count
    {
        get
        {
            if (pool != null)
                return pool.Count;
            return 0;
        }
    }
    #endregion

    void Awake()
    {
        ourCollider = gameObject.GetComponent<BoxCollider2D>();
        rigidbody = GetComponent<Rigidbody2D>();
        headlight = gameObject.GetComponent<LineRenderer>();
        planeMaterial = gameObject.GetComponent<Renderer>().material;
        // The colour is picked once per instance in Awake, so a plane that is disabled and enabled
        // again keeps its colour.
        planeMaterial.color = planeColors[UnityEngine.Random.Range(0, planeColors.Length)];
    }

    void Start()
    {
        headlight.useWorldSpace = false;
        startColor = headlight.material.GetColor("_TintColor");
    }

    void OnEnable()
    {
        headlight.enabled = false;
        headlight.SetWidth(startSourceWidth, startEndWidth);
        if (pool == null)
            pool = new List<Plane>();

        pool.Add(this);

        gotBig = false;
        headlight.enabled = true;
        hasCoins = true;
        // Undoes Squash so a re-enabled plane collides solidly again.
        ourCollider.isTrigger = false;
        StartCoroutine(Enabled());
    }

    void OnDisable()
    {
        pool.Remove(this);
    }

    IEnumerator Enabled()
    {
        // Position is read only after the end of the enabling frame, so placement made later in
        // that frame is taken into account.
        yield return new WaitForEndOfFrame();
        // A plane left of x = 0 faces right and one on the right faces left; either way it is
        // pushed spawnBackOffset further out along x, with y taken from the rigidbody.
        if (transform.position.x < 0)
        {
            facingLeft = false;
            transform.position = new Vector3(transform.position.x - spawnBackOffset, rigidbody.position.y, transform.position.z);
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
            // Children 1 and 2 are turned 180 degrees about y for left-facing planes, and child
            // 0's x offset swaps sign between the two sides.
            transform.GetChild(1).localEulerAngles = new Vector3(0f, 0f, 0f);
            transform.GetChild(2).localEulerAngles = new Vector3(0f, 0f, 0f);
            transform.GetChild(0).localPosition = new Vector3(-1.88f, -0.91f, -0.13f);
        }
        else
        {
            transform.position = new Vector3(transform.position.x + spawnBackOffset, rigidbody.position.y, transform.position.z);
            transform.GetChild(0).localPosition= new Vector3(1.88f, -0.91f, -0.13f);
            transform.GetChild(1).localEulerAngles = new Vector3(0f, 180f, 0f);
            transform.GetChild(2).localEulerAngles = new Vector3(0f, 180f, 0f);
            transform.GetChild(2).localPosition=new Vector3(0.42f, -0.22f, -1.47f);
            facingLeft = true;
            //Mirror
        }

        RenderLight(facingLeft);
        StartCoroutine(HeadLight());
        StartCoroutine(CoinDrop());
        headlight.enabled = true;
    }

    public bool DoubleJeopardy()
    {
        return false;
    }

    public float GetSkipTime()
    {
        return stunFrameSkipTime;
    }

    public float GetStunTime()
    {
        return stunTime;
    }

    public float GetStunAmount()
    {
        return stunAmount;
    }

    public void Squash(CubeController.Direction dir)
    {
        ourCollider.isTrigger = true;
    }

    void RenderLight(bool dir)
    {
        // Vertex 0 sits at headlightXPosOffset and vertex i at the offset plus segmentLength times
        // (i + 1), with the sign flipped for left-facing planes; offset 1, length 2 and three
        // vertices give x = 1, 5 and 7. The direction is read from the facingLeft field.
        headlight.SetVertexCount(noOfLines);
        for (int i = 0; i < noOfLines; i++)
        {
            if (!facingLeft)
            {
                if (i == 0)
                    headlight.SetPosition(i, new Vector3(headlightXPosOffset, 0f, 0f));
                else
                    headlight.SetPosition(i, new Vector3(headlightXPosOffset + segmentLength * (i + 1), 0f, 0f));
            }
            else
            {
                if (i == 0)
                    headlight.SetPosition(i, new Vector3(-headlightXPosOffset, 0f, 0f));
                else
                    headlight.SetPosition(i, new Vector3(-headlightXPosOffset - segmentLength * (i + 1), 0f, 0f));
            }
        }
    }

    public void UpdateSourceHeadlightWidth(float newValue)
    {
        currentSource = newValue;
    }

    public void UpdateEndHeadlightWidth(float newValue)
    {
        currentEnd = newValue;
    }

    public void UpdateHeadlightAlpha(float newValue)
    {
        headlightAlpha = newValue;
    }

    IEnumerator CoinDrop()
    {
        float leftX = CameraController.BottomLeft.x;
        float rightX = CameraController.TopRight.x;

        float yPos = CameraController.TopRight.y;

        // The barrage has 12 to 15 coins, because the integer Random.Range excludes its upper
        // bound.
        coinBarrageNo = 12 + UnityEngine.Random.Range(0, 4);

        float distanceToScreen = Mathf.Infinity;
        if (hasCoins)
        {
            if (!facingLeft)
            {
                // Waits until the plane's front is within 1 unit of the left screen edge, where a
                // right-moving plane enters the view.
                while (distanceToScreen > 1f)
                {
                    distanceToScreen = Mathf.Abs(transform.position.x + headlightXPosOffset - CameraController.BottomLeft.x);
                    yield return null;
                }
                for (int i = 0; i < coinBarrageNo; i++)
                {
                    iCache = i;
                    if (e_coinFart != null)
                        e_coinFart.Invoke();

                    float distance = rightX + rightX * 2;
                    float other = rightX * 2 * (iCache / coinBarrageNo);
                    Vector3 spawnPos = new Vector3(transform.position.x -2f, transform.position.y,0f);
                    ourCoin = rigidCoin.Spawn(spawnPos);

                    Rigidbody2D rb = ourCoin.GetComponent<Rigidbody2D>();
                    rb.isKinematic = false;
                    // Planes below y = 0 add extraCoinForce to the random upward push of 0.92 to
                    // 1.7.
                    if (transform.position.y < 0)
                        rb.AddForce(Vector2.up * (UnityEngine.Random.Range(.92f, 1.7f) +extraCoinForce));
                    else
                        rb.AddForce(Vector2.up * UnityEngine.Random.Range(.92f, 1.7f));
                    // Coin release pauses while the cube is electrocuting; after that the gap is
                    // coinFrequency shortened by 0.05 to 0.1 seconds.
                    while (CubeController.Electrocuting)
                        yield return null;   
                    yield return new WaitForSeconds(coinFrequency + UnityEngine.Random.Range(-.1f, -.05f));
                }
            }

            if (facingLeft)
            {
                while (distanceToScreen > 1f)
                {
                    distanceToScreen = Mathf.Abs(transform.position.x - headlightXPosOffset - CameraController.TopRight.x);
                    yield return null;
                }
                // Left-facing planes emit one cloud particle burst, shifted by
                // cloudParticlesXOffset in x and 3 units toward negative z, and unlike
                // right-facing planes they raise no e_coinFart per coin.
                GameObject newObject=Instantiate(cloudParticles, new Vector3(transform.position.x - cloudParticlesXOffset, transform.position.y, transform.position.z - 3), Quaternion.identity) as GameObject;

                for (int i = coinBarrageNo; i > 0; i--)
                {

                    iCache = i;
                    float distance = rightX + rightX * 2;
                    float other = rightX * 2 * (iCache / coinBarrageNo);
                    Vector3 spawnPos = new Vector3(transform.position.x + 2f, transform.position.y, 0f);
                    ourCoin = rigidCoin.Spawn(spawnPos);
                    Rigidbody2D rb = ourCoin.GetComponent<Rigidbody2D>();
                    rb.isKinematic = false;
                    // Left-facing planes push every coin with the fixed upForce instead of a
                    // random amount.
                    rb.AddForce(Vector2.up * upForce);
                    
                    while (CubeController.Electrocuting)
                        yield return null;

                    yield return new WaitForSeconds(coinFrequency + UnityEngine.Random.Range(-.1f, -.05f));
                }
            }
        }
    }

    public void MiniSquash(Collectible.Direction miniSquashDirection)
    {
        if (miniSquashDirection == Collectible.Direction.left ||
            miniSquashDirection == Collectible.Direction.right)
        {
        }
    }

    IEnumerator HeadLight()
    {
        headlight.SetWidth(startSourceWidth, startEndWidth);
        float distanceToScreen = Mathf.Infinity;
        if (facingLeft)
        {
            while (distanceToScreen > 1f)
            {
                distanceToScreen = Mathf.Abs(transform.position.x - headlightXPosOffset - CameraController.TopRight.x);
                yield return null;
            }
            StartCoroutine(ApplyHeadlight());
        }
        else
        {
            while (distanceToScreen > 1f)
            {
                distanceToScreen = Mathf.Abs(transform.position.x + headlightXPosOffset - CameraController.BottomLeft.x);
                yield return null;
            }
            StartCoroutine(ApplyHeadlight());
            // This local hides the field of the same name; only its alpha is stored, in
            // actualAlpha.
            Color headlightAlpha = headlight.material.color;
            actualAlpha = headlightAlpha.a;
        }
    }

    IEnumerator ApplyHeadlight()
    {
        float time = 0f;
        if (e_PlanePass != null)
            e_PlanePass.Invoke();
        while (time < headlightExpandTime)
        {
            // number runs from -1 up to 0, so 1 - -number equals time / headlightExpandTime and
            // alpha fades from 0.501 to 0; halfway through the fade it is about 0.25.
            float number = time / headlightExpandTime - 1;
            time += Time.deltaTime;
            headlight.material.color = new Color(1f, 0.576f, 0f, Mathf.Lerp(0.501f, 0f, 1 - -number));
            yield return null;
        }

        // The final frame of the loop may stop short of zero, so alpha is set to fully transparent
        // afterwards.
        headlight.material.color = new Color(1f, 0.576f, 0f, 0f);
    }
}
