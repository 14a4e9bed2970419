using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A championship stage: its art, race scene, AI difficulty, required rank and unlock rewards.
/// </summary>
public class StageInfo : ScriptableObject
{
    public enum Difficulties
    {
        Easy = 0,
        Medium = 1,
        Hard = 2
    }

    public string stageName;
    public Sprite icon;
    public Sprite logo;
    public string sceneName;
    public Difficulties difficulty;
    public int rankRequired;
    public List<ItemInfo> unlockedItems;
}
