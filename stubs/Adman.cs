// Stand-in for the ad service: a rewarded video that is always ready and, when shown, is watched
// to the end.
public class Adman
{
    public static Adman instance = new Adman();

    public delegate void EventHandler();
    public static event EventHandler OnGetReward;

    public bool CheckRewardedAdIsReady()
    {
        return true;
    }

    public void ShowRewardedAd()
    {
        UnityEngine.Debug.Log("Rewarded video watched");
        OnGetReward?.Invoke();
    }
}
