/*
 * Turns coin collection into score by tracking jumps. Each jump from CubeController starts a new
 * Jump record holding its start time, its coins and whether it bounced off a balloon.
 * HandleCollected grows a chain across consecutive productive jumps, adds long-jump and bounce
 * bonuses and raises e_NewScore. A jump with no coins, or a hazard hit, resets the chain after
 * reporting it to Stats. Special coins count down from three to fire e_MegaBarrage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Jump
{
    private float startTime;
    private int collected;
    private bool bounced;

    public Jump(float time)
    {
        startTime = time;
    }
    public float GetStartTime()
    {
        return startTime;
    }
    public void Collect()
    {
        collected++;
    }
    public int GetCollected()
    {
        return collected;
    }
    public void Bounce()
    {
        bounced = true;
    }
    public bool GetBounced()
    {
        return bounced;
    }
}

public class ComboSystem : MonoBehaviour
{
    public static ComboSystem instance { get; private set; }
    public delegate void ScoreEvent(int scoreAmount, Vector3 position);
    public static event ScoreEvent e_NewScore;
    public static event ScoreEvent e_MegaBarrage;
    public delegate void BonusEvent(int longJumpBonus);
    public static event BonusEvent e_LongJump;
    public static event BonusEvent e_BounceBonus;

    public int chainBonus;
    public int longJumpBonus;
    public int bounceBonus;

    public float longJumpTime;

    /// <summary>
    /// Starts at 1, so the first coin of a chain earns no chain bonus.
    /// </summary>
    private static int currentChain = 1;
    public int currentCombo;
    public int highestCombo { get; private set; }
    public int specialPhaseCoins;

    static Jump lastJump;
    static Jump currentJump;

    public static Jump CurrentJump
    {
        get { return currentJump; }
    }

    public static int CurrentChain
    {
        get { return currentChain; }
    }

    void Awake()
    {
        instance = this;
        lastJump = new Jump(0);
        currentJump = new Jump(0);
        Collectible.e_Collected += HandleCollected;
        Collectible.e_CollectedSpecial += HandleCollectedSpecial;

        CubeController.e_Jump += NewJump;
        CubeController.e_HazardCollision += HandleHazardCollision;
        CubeController.e_Bounced += HandleBounced;
        ObstacleSpawner.e_SpecialPhase += SpecialPhaseInitiate;
        CubeController.e_Dead += ResetBarrage;
    }

    void Start()
    {
        // Reads the stored best combo; PlayerPrefs returns 0 when the key is absent.
        highestCombo = PlayerPrefs.GetInt("highestCombo");
    }

    void NewJump()
    {
        lastJump = currentJump;
        currentJump = new Jump(Time.time);

        // A jump that collected nothing breaks the chain.
        if (lastJump != null && lastJump.GetCollected() == 0)
        {
            ResetChain();
        }
    }

    void Update()
    {
        currentCombo = currentChain;
    }

    void SpecialPhaseInitiate()
    {
        specialPhaseCoins = 3;
    }
    void HandleCollectedSpecial(Vector3 position)
    {
        specialPhaseCoins--;
        Vector2 pos_screen = Camera.main.WorldToScreenPoint(position);
        // Shows progress such as 1/3 after the first special coin of a round.
        NewGUI.instance.NewFloatingText(pos_screen, (3-specialPhaseCoins)+"/3");

        // After the barrage the counter returns to 3, ready for the next round.
        if (specialPhaseCoins == 0 && e_MegaBarrage != null)
        {
            e_MegaBarrage(0, Vector3.zero);
            specialPhaseCoins = 3;
        }
    }

    void ResetBarrage()
    {

    }

    void HandleCollected(Vector3 position)
    {
        if (currentJump != null && lastJump != null)
        {
            //pattern chain
            currentJump.Collect();
            //if this is the second consecutive jump in which a coin is collected, start the bonus
            if (currentJump.GetCollected() > 1 || lastJump.GetCollected() > 0)
            {
                currentChain++;
            }

            // The long-jump bonus applies when the coin is taken more than longJumpTime after
            // take-off, but not in a jump that bounced on a balloon, which pays the bounce bonus
            // instead.
            if (Time.time - currentJump.GetStartTime() > longJumpTime && !currentJump.GetBounced())
            {
                if (e_LongJump != null)
                    e_LongJump(longJumpBonus);
            }

            if (currentJump.GetBounced())
            {
                if (e_BounceBonus != null)
                    e_BounceBonus(bounceBonus);
            }

            // Example: a chain of 3 with chainBonus 2 scores 1 + 2*2 = 5.
            int scoreBonus = (currentChain - 1) * chainBonus;

            if (e_NewScore != null)
                e_NewScore(1 + scoreBonus, position);
        }
    }

    void HandleBounced(BounceType type)
    {
        if(type == BounceType.balloon)
            currentJump.Bounce();
    }

    void HandleHazardCollision()
    {
        // Both jumps are replaced with empty ones, so the next jump cannot extend the old chain.
        ResetChain();
        currentJump = new Jump(0);
        lastJump = new Jump(0);
    }

    void ResetChain()
    {
        // The chain length is reported before it drops back to 1.
        Stats.instance.SendHighestCombo(currentChain);
        currentChain = 1;
    }
}
