using UnityEngine;

/// <summary>
/// Keeps the items showing in the bike and rider selectors. They are static, so the race scene
/// can still read them after the menu is unloaded.
/// </summary>
public class ItemSetter : MonoBehaviour
{
    public ItemArrowSetter bikes;
    public ItemArrowSetter riders;

    static ItemInfo selectedBike;
    static ItemInfo selectedRider;

    void OnEnable()
    {
        SetSelected();
        bikes.OnChangeItem += SetSelected;
        riders.OnChangeItem += SetSelected;
    }

    void OnDisable()
    {
        bikes.OnChangeItem -= SetSelected;
        riders.OnChangeItem -= SetSelected;
    }

    void SetSelected()
    {
        selectedBike = bikes.items[bikes.currentItem];
        selectedRider = riders.items[riders.currentItem];
    }

    public static ItemInfo GetSelectedBike()
    {
        return selectedBike;
    }

    public static ItemInfo GetSelectedRider()
    {
        return selectedRider;
    }
}
