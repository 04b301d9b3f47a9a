/*
 * Plain data holder for one day slot that UIDailyReward fills in; day is the zero-based index into
 * its reward table, shown as day plus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyRewardWidget : MonoBehaviour
{

    public int day;
    public GameObject frame_ac;
    public GameObject frame_in;
    public Color colorTaken;
    public Color colorCurrent;
    public Color colorNext;
    public Text dayText;
    public Text valueText;
    public GameObject checkMark;
}
