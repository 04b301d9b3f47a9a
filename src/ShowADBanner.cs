using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Placement;



/// <summary>
/// Has no behaviour; the component only pulls in the ads namespaces.
/// </summary>
public class ShowADBanner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       

    }

}
