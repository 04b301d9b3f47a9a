/*
 * Holds references to one task row's texts, icon and status images.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITaskStatWidget : MonoBehaviour
{
    public Text taskText;
    public Text incomeText;
    public Image imgTask;
    public GameObject doneImage;
    public GameObject failedImage;
    public GameObject starImage;
}
