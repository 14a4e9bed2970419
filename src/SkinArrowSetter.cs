/*
 * Whenever the item selector changes its current item, applies that item's rider texture to
 * riderMat and shows its car render in the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinArrowSetter : MonoBehaviour
{
    public ItemArrowSetter item;
    public Material f1Mat;
    public Material riderMat;
    public Image render;

    void OnEnable()
    {
        item.OnChangeItem += SetSkin;
    }

    void OnDisable()
    {
        item.OnChangeItem -= SetSkin;
    }

    void SetSkin()
    {
        SetRiderSkin();
        SetF1Skin();
    }

    void SetRiderSkin()
    {
        // Writes straight into the referenced material, so every renderer using that material
        // changes too.
        riderMat.mainTexture = item.items[item.currentItem].skinRider;
    }

    void SetF1Skin()
    {
        render.sprite = item.items[item.currentItem].renderCar;
    }
}
