/*
 * Offers a rewarded ad for one stat. When the reward arrives, it sets that stat's static max flag
 * and opens a reward panel showing the stat's name and icon. The static flags are shared by every
 * instance and cleared by each instance's Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatRewardSetter : MonoBehaviour
{ 
    public enum stats
    {
        ACCEL = 0,
        BRAKES = 1,
        SPEED = 2
    }

    /// <summary>
    /// Static flags, reset to false whenever any instance wakes.
    /// </summary>
    public static bool maxAccel = false;
    public static bool maxBrakes = false;
    public static bool maxSpeed = false;

    public stats stat;

    [Header("UI References")]
    public Text label;
    public Image icon;
    public Button button;
    public GameObject rewardPanel;
    public Text rewardLabel;
    public Image rewardIcon;

    /// <summary>
    /// Marks that this instance started the ad. The reward event is static and reaches every
    /// instance, so only the one that asked applies it.
    /// </summary>
    bool active = false;

    void Awake()
    {
        maxAccel = false;
        maxBrakes = false;
        maxSpeed = false;

        button.onClick.AddListener(ButtonVideoReward);
    }

    void OnEnable()
    {
        SetSkin();
        Adman.OnGetReward += GetVideoReward;
    }

    void OnDisable()
    {
        Adman.OnGetReward -= GetVideoReward;
    }

    void SetSkin()
    {
        label.text = stat.ToString();
        string formato = stat.ToString().ToLower();
        // Capitalises the first letter by replacing every copy of it, so "accel" becomes "Accel"
        // and "speed" becomes "Speed". Each stat name holds its first letter only once.
        formato = formato.Replace(formato[0].ToString(), formato[0].ToString().ToUpper());
        icon.sprite = Resources.Load<Sprite>("UIReferences/" + formato);
    }

    void SetRewardSkin()
    {
        rewardLabel.text = stat.ToString();
        string formato = stat.ToString().ToLower();
        formato = formato.Replace(formato[0].ToString(), formato[0].ToString().ToUpper());
        rewardIcon.sprite = Resources.Load<Sprite>("UIReferences/" + formato);

        rewardPanel.SetActive(true);
    }

    void ButtonVideoReward()
    {
        AnalyticsManager.instance.SendEvent("VideoReward", "Power Boost", stat.ToString(), -1);

        // The analytics event above is sent even when no ad is ready.
        if (!Adman.instance.CheckRewardedAdIsReady()) return;

        active = true;
        Adman.instance.ShowRewardedAd();
    }

    void GetVideoReward()
    {
        // Clears the flag so a later reward only applies if this button started it again.
        if (!active) return;
        active = false;

        switch (stat)
        {
            case stats.ACCEL:
                maxAccel = true;
                break;
            case stats.BRAKES:
                maxBrakes = true;
                break;
            case stats.SPEED:
                maxSpeed = true;
                break;
        }

        SetRewardSkin();
    }
}
