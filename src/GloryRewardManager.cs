using UnityEngine;

/// <summary>
/// Holds the player's saved glory points.
/// </summary>
public class GloryRewardManager : MonoBehaviour
{
    public static GloryRewardManager instance;

    public int gloryPoints
    {
        get { return SerializationManager.ReadFileInt("gloryPoints", 0); }
        set { SerializationManager.SaveFile("gloryPoints", value); }
    }

    void Awake()
    {
        instance = this;
    }
}
