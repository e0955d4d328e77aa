/*
 * Decides which of three menu billboards should show (a free gift, an ad offer or a countdown to
 * the next gift) and pushes those flags to NewGUI. It also schedules local push notifications for
 * the next gift when the app pauses or quits. The next gift time and the interval index persist in
 * PlayerPrefs: Awake restores them and ScheduleNotifications writes them back.
 * CheckForNotifications runs ad, then gift, then countdown, because the countdown shows only when
 * neither of the others does. ClaimGift and WatchAd clear their flag, raise an event and refresh
 * the billboard.
 */
using UnityEngine;
using System.Collections;

public class Notifications : MonoBehaviour
{

	public static Notifications instance;

	[Range(0f, 1f)]
	public float countdownProbability;
	[Range(0f, 1f)]
	public float adProbability;
	public int freeGiftReward;
	public float[] freeGiftIntervals;
	public string pushNotificationBody;
	public int daysUntilReminder;
	public string reminderBody;

	public float animateTime, iconPopTime, popAmount;

	public bool giftOverwrite;

	private bool hide = true;
	private bool animating = true;
	private bool pauseSwitch = true;

	private int giftIntervalIndex;

	private System.DateTime nextGiftTime;

	public delegate void NotificationEvent();
	public static event NotificationEvent e_FreeGift;
	public static event NotificationEvent e_AdClicked;

	public bool giftShown { get; private set; }
	public bool adShown { get; private set; }
	public bool countdownShown { get; private set; }
	public bool Animating { get { return animating; } }

	void Awake()
	{
		instance = this;
		giftIntervalIndex = PlayerPrefs.GetInt("giftIntervalIndex");
		// ScheduleNotifications saves the gift time as DateTime.ToBinary text; when the key is
		// missing or parses to 0, the time falls back to now, so a gift is due immediately.
		var temp = PlayerPrefs.GetString("nextGiftTime");
		long diskHash = 0;
		if (temp != string.Empty)
			diskHash = System.Convert.ToInt64(temp);
		if (diskHash != 0)
			nextGiftTime = System.DateTime.FromBinary(diskHash);
		else
			nextGiftTime = System.DateTime.Now;

		CancelAllNotifications();
	}

	void Start()
	{
		if (!Settings.FirstGame)
			GiftCheck();
	}

	void OnEnable()
	{
		if (!Settings.FirstGame)
			CheckForBillboard();
	}

	public void ReadyGiftNow()
	{
		nextGiftTime = System.DateTime.Now;
		GiftCheck();
	}

	public void PreventFreeGift()
	{
		CancelAllNotifications();
	}

	void OnApplicationPause(bool enter)
	{
		if (enter)
			ScheduleNotifications();
		else
		{
			CancelAllNotifications();

			// pauseSwitch starts true and is cleared at the end of every call, so the first pause
			// callback of either kind leaves the billboards as they are; later resumes re-roll
			// them.
			if (!Settings.FirstGame && !pauseSwitch)
				CheckForNotifications();
		}
		pauseSwitch = false;
	}

	void OnApplicationQuit()
	{
		ScheduleNotifications();
	}

	public void StartCountdown()
	{
		StartCoroutine(CountdownRoutine());
	}

	/// <summary>
	/// Refreshes the countdown once a second, dropping fractions so the text reads as days, hours,
	/// minutes and seconds. It stops once GiftCheck finds the gift due, and in the menu it then
	/// refreshes the billboard to show the gift.
	/// </summary>
	IEnumerator CountdownRoutine()
	{
		while (!giftShown)
		{
			var timeLeft = nextGiftTime.Subtract(System.DateTime.Now);
			var cleanTimeLeft = new System.TimeSpan(timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
			string countdownString = "NEXT GIFT IN: " + cleanTimeLeft.ToString();
			NewGUI.instance.SetCountdownText(countdownString);
			yield return new WaitForSeconds(1f);
			GiftCheck();

			if (giftShown && GameController.CurrentState == GameController.State.Menu)
			{
				CheckForBillboard();
			}
		}
	}

	public void ClaimGift()
	{
		giftShown = false;
		float interval = 0;
		// Each claim waits the next configured interval, in minutes, and advances the index; past
		// the end, the last interval repeats. With intervals {30, 60, 120}, claims wait 30, 60,
		// 120, then 120 every time after.
		if (giftIntervalIndex < freeGiftIntervals.Length)
		{
			interval = freeGiftIntervals[giftIntervalIndex];
			giftIntervalIndex++;
		}
		else
			interval = freeGiftIntervals[freeGiftIntervals.Length - 1];

		nextGiftTime = System.DateTime.Now.AddMinutes(interval);
			
		if (e_FreeGift != null)
			e_FreeGift();

		CheckForBillboard();
	}

	public void WatchAd()
	{
		adShown = false;

		if (e_AdClicked != null)
			e_AdClicked();

		CheckForBillboard();

	}

	public void CheckForNotifications()
	{
		AdCheck();
		GiftCheck();
		CountdownCheck();
	}

	void CheckForBillboard()
	{
		if (NewGUI.instance != null)
		{
			NewGUI.instance.GiftShown(giftShown);
			NewGUI.instance.AdvertShown(adShown);
			NewGUI.instance.CountdownShown(countdownShown);
		}
		if (countdownShown && !adShown && !giftShown)
			StartCoroutine(CountdownRoutine());
	}

	public void Hide()
	{
		hide = true;
	}

	IEnumerator AnimateIn()
	{
		yield return null;
	}

	void AdCheck()
	{
		if (Random.value < adProbability)
		{
			if (AdHandler.instance.IsReady())
				adShown = true;
		}
		else
			adShown = false;
	}

	/// <summary>
	/// No gift shows before any game has been played. The first check after that shows one
	/// regardless of time and sets the firstGift key, and from then on a gift shows once
	/// nextGiftTime has passed.
	/// </summary>
	void GiftCheck()
	{
		if (Stats.TotalGamesPlayed == 0)
			giftShown = false;
		else if (PlayerPrefs.GetInt("firstGift") == 0)
		{
			PlayerPrefs.SetInt("firstGift", 1);
			giftShown = true;
		}
		else if (nextGiftTime.CompareTo(System.DateTime.Now) <= 0)
			giftShown = true;
		else
			giftShown = false;
	}

	void CountdownCheck()
	{
		if (Random.value < countdownProbability && !adShown && !giftShown)
			countdownShown = true;
		else
			countdownShown = false;
	}

	/// <summary>
	/// Saves the gift state. Then, if no gift is already waiting and a game has been played, it
	/// schedules ID 1 at the gift time and ID 2 daysUntilReminder days later;
	/// CancelAllNotifications removes the same two IDs.
	/// </summary>
	void ScheduleNotifications()
	{
		PlayerPrefs.SetInt("giftIntervalIndex", giftIntervalIndex);
		string temp = nextGiftTime.ToBinary().ToString();
		PlayerPrefs.SetString("nextGiftTime", temp);

		if (!giftShown && Stats.TotalGamesPlayed > 0)
		{

			ELANNotification giftNotification = new ELANNotification();

			giftNotification.message = pushNotificationBody;
			giftNotification.title = "Cloud Critters";
			giftNotification.setFireDate(nextGiftTime);
			giftNotification.useVibration = true;
			giftNotification.ID = 1;

			giftNotification.send ();

			ELANNotification reminderNotification = new ELANNotification();

			reminderNotification.message = reminderBody;
			reminderNotification.title = "Cloud Critters";
			reminderNotification.setFireDate(nextGiftTime.AddDays(daysUntilReminder));
			reminderNotification.ID = 2;

			reminderNotification.send ();
		}
	}

	void CancelAllNotifications()
	{
		ELANManager.CancelLocalNotification(1);
		ELANManager.CancelLocalNotification(2);
	}
}
