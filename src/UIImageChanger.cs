/*
 * Sets the attached Image's sprite to the one GameManager returns for this UI place and the
 * selected monster. The sprite is refreshed on every enable and again in Start. It is left
 * unchanged if no GameManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageChanger : MonoBehaviour
{
    Image image;

    public UIPlace place;

    void Awake()
    {
        image = GetComponent<Image>();
        if (image == null)
        {
            Debug.LogWarning("No Image found for place " + place);
            return;
        }
    }

    private void OnEnable()
    {
        UpdateSprite();
    }

    // Start is called before the first frame update
    void Start()
    {
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        PritaLor.GameManager gm = PritaLor.GameManager.gm;
        if (gm)
        {
            image.sprite = gm.GetSprite(place);
        }
    }
}
