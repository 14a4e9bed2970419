using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Selector whose two arrows step through items, wrapping round at both ends.
/// </summary>
public class ItemArrowSetter : MonoBehaviour
{
    public List<ItemInfo> items;
    public int currentItem;

    [Header("UI References")]
    public Button previousArrow;
    public Button nextArrow;

    public delegate void EventHandler();
    public event EventHandler OnChangeItem;
    public void NotifyChangeItem()
    {
        if (OnChangeItem != null)
        {
            OnChangeItem();
        }
    }

    void Awake()
    {
        previousArrow.onClick.AddListener(() => Step(-1));
        nextArrow.onClick.AddListener(() => Step(1));
    }

    void Start()
    {
        // Raised once so the followers draw the first item.
        NotifyChangeItem();
    }

    void Step(int step)
    {
        currentItem = (currentItem + step + items.Count) % items.Count;
        NotifyChangeItem();
    }
}
