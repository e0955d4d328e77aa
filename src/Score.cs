/*
 * Static score front for one on-screen Score instance. Awake registers the instance and loads the
 * saved high score, so UpdateScore and Reset must not be called before it runs. Each update adds
 * to the total, refreshes every linked Text and pops the scale. Beating the high score also
 * refreshes the high-score texts and, once per game until Reset, plays a shrink-in animation. The
 * high score is written to PlayerPrefs on quit and when the app pauses.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Score : MonoBehaviour {

    static bool newHighScoreCache = false;

	static Score instance = null;
	static int currentScore = 0;
	static int highScore = 0;
	int scoreCache;
	int highScoreCache;

	public float animateTime;
	public float animateScale;

	public float popTime;
	public float popScale;

    public Text[] scoreText;
    public Text[] highScoreText;


    public static int CurrentScore
    {
        get
        {
            return currentScore;
        }
    }

    public static int HighScore
    {
        get
        {
            return highScore;
        }
    }

	void Awake()
	{
		instance = this;
		// A missing key reads as 0, so a fresh install starts with a high score of 0.
		highScore = PlayerPrefs.GetInt("highScore");

        for (int i = 0; i < scoreText.Length; i++)
        {
            scoreText[i].text = "0";
        }

		string scoreString = highScore.ToString();

        for (int i = 0; i < highScoreText.Length; i++)
        {
            highScoreText[i].text = scoreString;
        }

	}

	void OnApplicationQuit()
	{
		PlayerPrefs.SetInt("highScore", highScore);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus)
			PlayerPrefs.SetInt("highScore", highScore);
	}

	public static void UpdateScore()
	{
		UpdateScore(1);
	}

	public static void UpdateScore(int amount)
	{
		instance.StartCoroutine(instance.Pop());
		currentScore += amount;

        for (int i = 0; i < instance.scoreText.Length; i++)
        {
            instance.scoreText[i].text = currentScore.ToString();
        }

		if (currentScore > highScore)
		{
			highScore = currentScore;

            for (int i = 0; i < instance.highScoreText.Length; i++)
            {
                instance.highScoreText[i].text = highScore.ToString();
            }

            if (!newHighScoreCache)
            {
                newHighScoreCache = true;
                instance.StartCoroutine(instance.Animate());
            }
		}
	}

	IEnumerator Pop()
	{
		float timer = 0;
		// Grows from 1 to popScale over popTime, then shrinks back over another popTime; for
		// example, popTime 0.1 gives a 0.2 second pop that ends exactly at scale 1.
		while (timer < popTime)
		{
			transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(popScale, popScale, popScale), (timer / popTime));
			timer += Time.deltaTime;

			yield return null;
		}

		timer = 0;

		while (timer < popTime)
		{
			transform.localScale = Vector3.Lerp(new Vector3(popScale, popScale, popScale), Vector3.one, (timer / popTime));
			timer += Time.deltaTime;

			yield return null;
		}

		transform.localScale = Vector3.one;
	}

    public static void Reset()
    {
        // Only the current total returns to zero; the high score and its texts keep their values.
        newHighScoreCache = false;
		currentScore = 0;

        for (int i = 0; i < instance.scoreText.Length; i++)
        {
            instance.scoreText[i].text = "0";
        }
        
    }

	IEnumerator Animate()
	{
		float timer = 0;

		while(timer < animateTime)
		{
			// Jumps to animateScale and shrinks linearly back to 1 over animateTime.
			transform.localScale = Vector3.Lerp(new Vector3(animateScale, animateScale, animateScale), Vector3.one, timer/animateTime);
			timer += Time.deltaTime;

			yield return null;
		}
	}
}
