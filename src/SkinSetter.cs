/*
 * On each enable, sets the selected rider's skin texture on all materials of this object's skinned
 * mesh, except those whose name contains "Visera".
 */
using UnityEngine;

public class SkinSetter : MonoBehaviour
{
    SkinnedMeshRenderer skinMesh;

    void Awake()
    {
        skinMesh = GetComponent<SkinnedMeshRenderer>();
    }

    void OnEnable()
    {
        SetSkin();
    }

    void SetSkin()
    {
        // The materials property returns this renderer's own material instances, so other objects
        // sharing the asset keep their texture.
        foreach (var item in skinMesh.materials)
        {
            if (!item.name.Contains("Visera"))
                item.mainTexture = ItemSetter.GetSelectedRider().skinF1;
        }
    }
}
