/*
 * Holds inspector-assigned references to a counter panel's icons, task image, star, counter text
 * and animator, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildingsCounterWidget : MonoBehaviour
{

    public GameObject imgHouses;
    public GameObject imgCars;
    public GameObject imgDefault;
    public GameObject imgBoats;
    public GameObject imgCopters;

    public Image imgTask;
    public GameObject imgStar;

    public Text raizedCounter;

    public Animator anim;
}
