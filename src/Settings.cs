/*
 * Applies start-up settings and owns the sound flag. Awake lowers the resolution once per run,
 * caps the frame rate at 45, marks the first launch through PlayerPrefs, and loads or defaults the
 * sound setting. Start and SetSound then set every AudioSource present at that moment to full or
 * zero volume. The tutorial methods raise their events when anyone has subscribed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{

    public Toggle soundsToggle;

    static bool firstGame = false; //check to see if its the very first game played - will set off the tutorial.
    public delegate void SettingsEvent();
    public static event SettingsEvent e_PlayTutorial;
    public static event SettingsEvent e_PlayMenuTutorial;

    public static bool FirstGame { get { return firstGame; } }

    static bool soundOn = false;
    static bool resolutionSet = false;

    public static bool SoundOn { get { return soundOn; } }

    void Awake()
    {
        // The static flag keeps later scene loads from shrinking the resolution again.
        if (!resolutionSet)
        {
            Screen.SetResolution((int)(Screen.width * 0.69444f), (int)(Screen.height * 0.69444f), true);
            resolutionSet = true;
        }

        Application.targetFrameRate = 45;

        // A missing key reads as 0, so only the first launch takes this branch; storing 1 makes
        // later launches skip it.
        if (PlayerPrefs.GetInt("firstGame") == 0)
        {
            firstGame = true;
            PlayerPrefs.SetInt("firstGame", 1);


        }
        else
        {
            firstGame = false;
        }

        if (firstGame)
        {
            soundOn = true;
            PlayerPrefs.SetInt("soundOn", 1);
            

        }
        else
        {
            soundOn = PlayerPrefs.GetInt("soundOn") == 1 ? true : false;
        }


    }

    void Start()
    {
        SetSources();
    }

    public static void FirstGameOff()
    {
        // Clears the flag for this session only; the stored key is already 1.
        firstGame = false;
    }

    public void SetSound(bool on)
    {
        soundOn = on;

        PlayerPrefs.SetInt("soundOn", on ? 1 : 0);

        SetSources();
    }

    public void PlayTutorial()
    {
        if (e_PlayTutorial != null)
        {
            e_PlayTutorial();
        }
    }

    public void PlayMenuTutorial()
    {
        if (e_PlayMenuTutorial != null)
        {
            e_PlayMenuTutorial();
        }
    }

    void SetSources()
    {
        AudioSource[] sources = FindObjectsOfType<AudioSource>();

        for (int i = 0; i < sources.Length; i++)
        {
            sources[i].volume = soundOn ? 1 : 0;
        }
    }
}
