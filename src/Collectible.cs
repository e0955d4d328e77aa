/*
 * Drives pooled coins. Each enabled instance adds itself to a shared static list, grows in with a
 * tween and spins in step with the others. It is recycled when the player touches it, when it
 * falls below y -9, or, for rigid coins, when the game ends. All instances share one static state
 * machine: SetState writes nextState, and each instance's FSM coroutine copies it into
 * currentState and runs the coroutine of the same name until nextState changes. Rigid coins that
 * hit a hazard carrying IStun work out the side of the hit, switch the shared state to Stunned and
 * are knocked away by the Stunned routine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Collectible : MonoBehaviour {

    /// <summary>
    /// Listeners receive a world position; e_CoinBounce always passes Vector3.zero.
    /// </summary>
    public delegate void CollectibleEvent(Vector3 position);
    private delegate void BounceEvent(BounceType type);
    public static event CollectibleEvent e_Collected;
    public static event CollectibleEvent e_CollectedSpecial;
    public static event CollectibleEvent e_CoinBounce;
    private static event BounceEvent e_Bounced;

    public enum State
    {
        Idle,
        Jumping,
        Inactive,
        Gameover,
        Stunned
    }

    public enum Direction
    {
        top,
        right,
        bottom,
        left
    }

    public float rotationSpeed;
    private static float xRotation;
    /// <summary>
    /// Local scale captured in Awake and used as the target of the grow-in tween in OnEnable.
    /// </summary>
    private Vector3 scale;
    private Rigidbody2D rigidbody;
    public float skipTime;
    public float stunAmount;
    Direction stunDirection;
    float gravityScale;
    bool stunAgain = false;
    /// <summary>
    /// Static, so every collectible reads and writes the same state; each instance's FSM copies
    /// nextState into this at the start of every pass.
    /// </summary>
    private static State currentState;
    private static State nextState = State.Inactive;
    /// <summary>
    /// Holds every currently enabled collectible: OnEnable adds and OnDisable removes, so Count
    /// reports the active number that CollectibleSpawner tops up.
    /// </summary>
    private static List<Collectible> pool;

    public static State CurrentState
    {
        get { return currentState; }
    }

    public static int Count
    {
        get
        {
            if (pool != null)
                return pool.Count;
            return 0;
        }
    }

    bool hitLoon;
    public bool isNormalCoin;
    public bool isRigidCoin;
    public bool specialCoin;
    public float stunTime;
    bool facingRight;
    Transform childTransform;

    /// <summary>
    /// FSM starts here, after Awake has created the pool and cached the rigidbody. The end-game
    /// handler recycles rigid coins, and OnDestroy removes it again.
    /// </summary>
    void Start () {
        childTransform = transform.GetChild(0);
        hitLoon = false;
        StartCoroutine(FSM());
        GameController.e_EndGame += GameOverRecycle;
    }

    void OnDestroy()
    {
        GameController.e_EndGame -= GameOverRecycle;
    }

    void GameOverRecycle()
    {
        if (isRigidCoin)
            gameObject.Recycle();
    }

    /// <summary>
    /// Set by whichever instance updates first in a frame and cleared in LateUpdate, so the shared
    /// spin angle advances once per frame rather than once per coin.
    /// </summary>
    static bool rotationIncreased = false;

    /// <summary>
    /// Waits while the shared next state stays Idle and returns control to FSM as soon as it
    /// changes.
    /// </summary>
    IEnumerator Idle()
    {
        while (nextState == State.Idle)
            yield return null;
    }

    public static void SetState(State newState)
    {
        nextState = newState;
    }

    void Awake()
    {
        if (pool == null)
            pool = new List<Collectible>();

        rigidbody = GetComponent<Rigidbody2D>();
        // Rigid and special coins become solid dynamic bodies, so they collide physically and
        // reach OnCollisionEnter2D instead of the trigger callback.
        if (isRigidCoin || specialCoin)
        {
            gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
            rigidbody.isKinematic = false;
        }
            
        scale = transform.localScale;
    }

    void OnEnable()
    {
        if (isRigidCoin) rigidbody.isKinematic = false;

        // Starts at zero size and tweens back to the size stored in Awake over 0.3 s; easeOutBack
        // overshoots slightly before settling.
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, new Vector3(scale.x, scale.y, scale.z), 0.3f).setEase(LeanTweenType.easeOutBack);

        pool.Add(this);
        hitLoon = false;
    }

    void OnDisable()
    {
        hitLoon = false;
        pool.Remove(this);
    }

    /// <summary>
    /// Runs per instance for the object's lifetime. Each pass snapshots nextState and starts the
    /// coroutine whose name matches the enum value (State.Stunned runs Stunned()), then loops when
    /// that routine finishes.
    /// </summary>
    IEnumerator FSM()
    {
        while (true)
        {
            currentState = nextState;
            yield return StartCoroutine(currentState.ToString());
        }

    }

    IEnumerator Inactive()
    {
        while (nextState == State.Inactive)
            yield return null;
    }

    static float yRotation;

    void Update()
    {
        if (transform.position.y < -9f)
        {
            gameObject.Recycle();
        }
        if (!rotationIncreased)
        {
            // The rotationSpeed of the first coin to update in a frame is used; for example, a
            // speed of 90 with a 0.02 s frame adds 1.8 degrees.
            yRotation += Time.deltaTime*rotationSpeed;
            rotationIncreased = true;
        }   


        // Only kinematic coins show the spin on their child; dynamic coins are left to physics.
        if(rigidbody.isKinematic) childTransform.rotation = Quaternion.Euler(0, yRotation, 0);
    }

    void LateUpdate()
    {
        rotationIncreased = false;
    }

    IEnumerator Die()
    {
        yield return new WaitForSeconds(2.5f);
        gameObject.Recycle();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player") && CubeController.CurrentState != CubeController.State.Gameover && !specialCoin)
        {
            if (e_Collected != null)
            {
                e_Collected(transform.position);
            }
            gameObject.Recycle();
        }

        if (col.CompareTag("Player") && CubeController.CurrentState != CubeController.State.Gameover && specialCoin)
        {
            if (e_CollectedSpecial != null)
            {
                e_CollectedSpecial(transform.position);
            }
            gameObject.Recycle();
        }
    }

    IEnumerator Stunned()
    {
        // Only a coin marked by a hazard collision reacts. For any other coin the routine ends at
        // once, and FSM restarts it while the state stays Stunned.
        if (hitLoon)
        {
            if (isNormalCoin)
            {
                gameObject.AddComponent<Rigidbody2D>();
                rigidbody.isKinematic = false;
            }
            // The incoming velocity is kept to choose the knock-back side before the body is
            // stopped.
            Vector2 velocity = rigidbody.velocity;
            rigidbody.velocity = Vector2.zero;
            Vector2 forceDirection = Vector2.zero;
            float xVel;

            switch (stunDirection)
            {
                case Direction.top:
                    xVel = Random.Range(-3f, 3f);
                    // The negated value is written back to stunAmount, so the sign carries into
                    // later stuns of this coin.
                    stunAmount = velocity.x > 0 ? -stunAmount : stunAmount;
                    facingRight = velocity.x > 0 ? true: false;
                    forceDirection = new Vector2(xVel * .6f, stunAmount * 1.5f);
                    break;
                case Direction.right:
                    xVel = Random.Range(-3f, 3f);
                    forceDirection = new Vector2(stunAmount+ xVel, 5f);
                    break;
                case Direction.bottom:
                    xVel = Random.Range(-3f, 3f);
                    if (currentState == State.Jumping)
                    {
                        xVel = facingRight ? stunAmount : -stunAmount;
                    }
                    else
                    {
                        xVel = facingRight ? -stunAmount  : stunAmount;
                    }
                    // Example with stunAmount 4, facingRight true and the state not Jumping: xVel
                    // becomes -4, giving a push of (0, -2).
                    forceDirection = new Vector2(xVel+stunAmount, -stunAmount / 2);
                break;
                case Direction.left:
                    forceDirection = new Vector2(-stunAmount, 5f);
                    facingRight = true;
                    break;
            }

            rigidbody.velocity = forceDirection;
            float timer = 0f;
            if (e_CoinBounce != null)
            {
                e_CoinBounce(Vector3.zero);
            }

            // Holds the stun for stunTime seconds and ends early if the shared state moves on or
            // another hazard hit sets stunAgain.
            while (timer < stunTime && nextState == State.Stunned && !stunAgain)
            {
                timer += Time.deltaTime;
                yield return null;
            }


            // Only when nothing else has changed the state does this coin choose what comes next:
            // another Stunned pass after a repeat hit, otherwise Idle. Clearing stunAgain lets the
            // next loop run its full time.
            if (nextState == State.Stunned)
            {
                rigidbody.rotation = 0;
                nextState = stunAgain ? State.Stunned : State.Idle;
                stunAgain = false;
            }
            rigidbody.gravityScale = .32f;
            hitLoon = false;
        }

    }

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.CompareTag("Hazard") && isRigidCoin)
        {
            hitLoon = true;
            IStun stuntObject = col.gameObject.GetComponent(typeof(IStun)) as IStun;

            if (stuntObject != null)
            {
                BounceType bounceType;

                if (stuntObject is Balloon)
                {
                    bounceType = BounceType.balloon;
                }
                else
                {
                    bounceType = BounceType.plane;
                }

                // The first contact normal decides the side. A dot with up above 0.7 means top, a
                // value between -0.5 and 0.7 means right or left by the sign of the normal's x,
                // and anything else means bottom. A normal of (1, 0) gives a dot of 0 and so
                // right.
                Vector3 hitDirection = col.contacts[0].normal;
                float dot = Vector3.Dot(Vector3.up, hitDirection.normalized);

                if (dot > .7f)
                {
                    stunDirection = Direction.top;
                }
                else if (dot < .7f && dot > -.5f)
                {
                    if(hitDirection.x > 0)
                    {
                        stunDirection = Direction.right;
                    }
                    else
                    {
                        stunDirection = Direction.left;
                    }
                }


                else
                {
                    stunDirection = Direction.bottom;
                }

                // Switches every collectible to Stunned through the shared state.
                nextState = State.Stunned;
          
                stuntObject.MiniSquash(stunDirection);

                // If a stun is already running, its loop is told to end early so the new hit
                // restarts the knock-back.
                if (currentState == State.Stunned)
                {
                     StunAgain();
                }
            }
        }


        // Unlike the trigger path, the coin is recycled even during game over; only the event is
        // withheld.
        if (col.gameObject.CompareTag("Player") && !specialCoin)
        {
            if (e_Collected != null && CubeController.CurrentState != CubeController.State.Gameover)
            {
                e_Collected(transform.position);
            }
            gameObject.Recycle();
        }

        if (col.gameObject.CompareTag("Player") && specialCoin)
        {
            if (e_CollectedSpecial != null && CubeController.CurrentState != CubeController.State.Gameover)
            {
                e_CollectedSpecial(transform.position);
            }
            gameObject.Recycle();
        }
    }

    void StunAgain()
    {
        stunAgain = true;
    }

    /// <summary>
    /// Each pass recycles the first entry, and the loop ends once OnDisable has removed every entry
    /// from the pool.
    /// </summary>
    public static void DestroyAll()
    {
        if(pool.Count > 0)
        while (pool.Count > 0)
        {
            pool[0].gameObject.Recycle();
        }
    }
}
