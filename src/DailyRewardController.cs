/*
 * Runs a 24-hour daily-reward cooldown from the claim time stored in PersistentDataManager as a
 * round-trip string. Start reads that time, then a coroutine rechecks it every second. Within 24
 * hours the lock image and a countdown are shown; after that the lock hides and the map's
 * exclamation mark appears. Collecting stores the current time, bumps the counters, saves and
 * rechecks at once.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardController : MonoBehaviour
{

	private DateTime lastRewardClaimedTime;
	const string FMT = "O"; //используется для сохранений \ загрузки DateTime.Now

	private long secondsLeft;

	public UIMapScreen _uiMapScreen;
	public GameObject lockImage;
	public Text cooldownText;
	 
	public static DailyRewardController instance;

	readonly WaitForSeconds timerDelay = new WaitForSeconds(1.0f);

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		CheckRewards();
		StartCoroutine(UpdateTimer());
	}

	IEnumerator UpdateTimer()
	{
		while (true)
		{
			UpdateTime();
			yield return timerDelay;
		}
	}

	void UpdateTime()
	{
		TimeSpan difference = DateTime.Now - lastRewardClaimedTime;
		// The absolute elapsed time is counted in whole days. A claim 10 hours ago gives 0, so the
		// countdown shows 86400 - 36000 = 50400 seconds.
		int daysleft = (int)(Math.Abs (difference.TotalHours) / 24);

		if (daysleft == 0)
		{
			secondsLeft = 86400 - (int)(difference.TotalSeconds);

			if (lockImage.activeSelf == false)
			{
				lockImage.SetActive(true);
			}

			cooldownText.text = SecondsToTimeFormat(secondsLeft);
		}
		else
		{
			DailyRewardConfirmed();
		}
	}

	public void CheckRewards()
	{
		string lastReward = PersistentDataManager.Instance.dailyReward.lastRewardClaimedTime;

		DateTime parsedDateTime;
		// A missing or unparseable stored time counts as no claim yet, which makes the reward
		// available.
		if (DateTime.TryParse(lastReward, out parsedDateTime) == false)
		{
			lastReward = String.Empty;
		}

		if (string.IsNullOrEmpty(lastReward) == false)
		{
            lastRewardClaimedTime = DateTime.ParseExact(lastReward, FMT, CultureInfo.InvariantCulture);
			UpdateTime();
		}
		else
		{
			DailyRewardConfirmed();
		}
	}

	private void DailyRewardConfirmed()
	{
		secondsLeft = 0;
		if (lockImage.activeSelf == true)
		{
			lockImage.SetActive(false);
		}

		if (_uiMapScreen.dailyExclamation.gameObject.activeSelf == false) 
		{
            _uiMapScreen.dailyExclamation.Show ();//Ставит восклицательный знак 
		}
	}

	private string SecondsToTimeFormat(float seconds)
	{
		// For example, 3725 seconds formats as 01:02 on the first line and 05 on the second.
		string hours = Mathf.Floor(seconds / 3600).ToString("00");
		string minutes = Mathf.Floor((seconds - Mathf.Floor(seconds / 3600)*3600) / 60).ToString("00");
		string secs = Mathf.Floor(seconds % 60).ToString("00");

		return String.Format("{0}:{1}\n{2}", hours, minutes,secs);
	}

	public void DailyRewardCollect()
	{
		_uiMapScreen.dailyExclamation.Hide ();
		PersistentDataManager.Instance.dailyReward.lastRewardClaimedTime = DateTime.Now.ToString(FMT);
		PersistentDataManager.Instance.dailyReward.daysRewarded++;
		PersistentDataManager.Instance.dailyReward.rewardsInRow++;//Показывает сколько наград подряд

		PersistentDataManager.Instance.Save();
		CheckRewards();
	}

}
