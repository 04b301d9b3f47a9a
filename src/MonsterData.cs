using UnityEngine;

/// <summary>
/// The name field hides UnityEngine.Object.name, so the asset name and this display name can
/// differ.
/// </summary>
[CreateAssetMenu]
public class MonsterData : ScriptableObject
{

    public string name = "New Monster";
    public Sprite[] uiIcons = new Sprite[(int)UIPlace.Count];
    public int starsToUnlock;
    
    /// <summary>
    /// uiIcons is indexed by (int)UIPlace and holds UIPlace.Count slots by default.
    /// </summary>
    public Sprite GetSprite(UIPlace place)
    {
        return uiIcons[(int)place];
    }
}
