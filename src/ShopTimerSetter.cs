/*
 * Each frame, writes the shop countdown from the given ClockManager into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTimerSetter : MonoBehaviour
{
    Text myText;
    public ClockManager clock;

    void Awake()
    {
        myText = GetComponent<Text>();
    }

    void Update()
    {
        myText.text = "New items will appear in " + clock.GetCurrentTime(true);
    }
}
