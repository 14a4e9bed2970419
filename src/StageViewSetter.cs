/*
 * On each enable, fills a stage card from the assigned StageInfo: name, icon, logo, the icons of
 * items it unlocks, and the required rank followed by "+".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageViewSetter : MonoBehaviour
{
    [Header("UI References")]
    public StageInfo stage;
    public Text stageName;
    public Image icon;
    public Image logo;
    public List<Image> items;
    public Text rankRequired;

    void OnEnable()
    {
        SetSkin();
    }

    void SetSkin()
    {
        stageName.text = stage.stageName;
        icon.sprite = stage.icon;
        logo.sprite = stage.logo;

        // One image per unlocked item, with spare images hidden. Items beyond the number of images
        // are not shown.
        for (int i = 0; i < items.Count; i++)
        {
            if (i < stage.unlockedItems.Count)
            {
                items[i].sprite = stage.unlockedItems[i].icon;
                items[i].gameObject.SetActive(true);
            }
            else
            {
                items[i].gameObject.SetActive(false);
            }
        }

        rankRequired.text = stage.rankRequired.ToString() + "+";
    }
}
