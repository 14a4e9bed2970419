using UnityEngine;

/// <summary>
/// A vehicle's upgrade card. Level and amount owned are saved under keys made from id.
/// </summary>
public class CardInfo : ScriptableObject
{
    public enum Rarities
    {
        Common = 0,
        Rare = 1,
        Epic = 2
    }

    public enum cardTypes
    {
        ACCEL = 0,
        BRAKES = 1,
        SPEED = 2
    }

    public string id;
    public string cardName;
    public Sprite icon;
    public int price;
    public Rarities rarity;
    public cardTypes cardType;
    /// <summary>
    /// Cards needed per level: level 2 needs twice as many for its next level as level 1.
    /// </summary>
    public int requiredAmount;

    public int level
    {
        get { return SerializationManager.ReadFileInt("level_" + id, 1); }
        set
        {
            SerializationManager.SaveFile("level_" + id, value);
            NotifyChangeLevel();
        }
    }

    public int amount
    {
        get { return SerializationManager.ReadFileInt("amount_" + id, 0); }
        set
        {
            SerializationManager.SaveFile("amount_" + id, value);
            NotifyChangeAmount();
        }
    }

    public delegate void EventHandler();
    public event EventHandler OnChangeLevel;
    public void NotifyChangeLevel()
    {
        if (OnChangeLevel != null)
        {
            OnChangeLevel();
        }
    }

    public event EventHandler OnChangeAmount;
    public void NotifyChangeAmount()
    {
        if (OnChangeAmount != null)
        {
            OnChangeAmount();
        }
    }

    public int GetRequiredAmount()
    {
        return requiredAmount * level;
    }
}
