/*
 * Adds gloryPoints to the shared glory total once each time getPoints is ticked, then clears the
 * flag.
 */
using UnityEngine;

public class HackGetGloryPoints : MonoBehaviour
{
    public int gloryPoints;
    public bool getPoints;

    void Update()
    {
        if (getPoints)
        {
            getPoints = false;
            GloryRewardManager.instance.gloryPoints += gloryPoints;
        }
    }
}
