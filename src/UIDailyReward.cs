/*
 * Daily reward window with a seven-day coin table built in Start. The saved count of rewarded days
 * picks today's entry, which is highlighted among the child day widgets; earlier days are checked
 * and later ones coloured as upcoming. Collecting adds today's value to the coin count, shows a
 * toast and reports to DailyRewardController. It then closes the window, which also restores time
 * scale.
 */
using UnityEngine;

public class UIDailyReward : UIBaseWindow
{
    public UIMapScreen _uiMapScreen;
    public GameObject rewardsContainer;

    public struct DailyRewardStruct
    {
        public DailyRewardType rewardType;
        public int rewardValue;
    }

    private DailyRewardStruct[] dailyRewards;
    private DailyRewardStruct currentReward;

    // Use this for initialization
    void Start()
    {
        dailyRewards = new DailyRewardStruct[]{
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 50
            },
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 200
            },
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 200
            },
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 500
            },
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 200
            },
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 200
            },
            new DailyRewardStruct{
                rewardType = DailyRewardType.rad,
                rewardValue = 1500
            }
        };
        // Default reward, kept if no active widget matches today's index.
        currentReward = dailyRewards[0];
        RefreshWidgets();
    }

    private void RefreshWidgets()
    {
        // After all seven days the saved count wraps to 0, and the clamp also maps a negative
        // count to day 0. E.g. daysRewarded 3 makes day 3 (500 coins) current, with days 0 to 2
        // checked and days 4 to 6 in colorNext; daysRewarded 7 restarts at day 0.
        if (PersistentDataManager.Instance.dailyReward.daysRewarded >= dailyRewards.Length)
        {
            PersistentDataManager.Instance.dailyReward.daysRewarded = 0;
        }
        int todayIndex = Mathf.Clamp(PersistentDataManager.Instance.dailyReward.daysRewarded, 0, dailyRewards.Length - 1);
        // Only active widgets are found, and each widget's day must be a valid index into
        // dailyRewards.
        Component[] dailyRewardWidgets = rewardsContainer.GetComponentsInChildren(typeof(UIDailyRewardWidget), false);
        foreach (UIDailyRewardWidget widget in dailyRewardWidgets)
        {
            if (todayIndex == widget.day)
            {
                currentReward = dailyRewards[widget.day];
            }
            widget.frame_ac.SetActive(todayIndex == widget.day);
            widget.frame_in.SetActive(!widget.frame_ac.activeSelf);
            widget.checkMark.SetActive(widget.day < todayIndex);
            widget.dayText.text = "天数 " + (widget.day + 1);
            // Colour defaults to colorTaken and is replaced for today and for later days.
            widget.dayText.color = widget.colorTaken;
            if (widget.day == todayIndex)
            {
                widget.dayText.color = widget.colorCurrent;
            }
            if (widget.day > todayIndex)
            {
                widget.dayText.color = widget.colorNext;
            }
            widget.valueText.text = dailyRewards[widget.day].rewardValue.ToString();
            widget.valueText.gameObject.SetActive(!widget.checkMark.activeSelf);
        }
    }

    public void OnCollectPressed()
    {
        // rewardType is not read; every entry's value is added as coins.
        PersistentDataManager.Instance.coinCount += currentReward.rewardValue;
        _uiMapScreen.UpdateCash();
        _uiMapScreen.windowInfo.ShowInfo("添加 +" + currentReward.rewardValue + " 能量");

        DailyRewardController.instance.DailyRewardCollect();
        Hide();
    }

}
