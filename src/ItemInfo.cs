using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bike or a rider: base stats out of 10, upgrade cards and skins.
/// </summary>
public class ItemInfo : ScriptableObject
{
    public string key;
    public Sprite icon;
    public bool unlocked;
    public int speed;
    public int brakes;
    public int accel;
    /// <summary>
    /// In the order speed, brakes, accel, the order of the stat bars.
    /// </summary>
    public List<CardInfo> cards;
    public Texture skinRider;
    public Texture skinF1;
    public Sprite renderCar;
}
