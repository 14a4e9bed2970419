/*
 * Holds the championship stages and the index of the current one. The index lives in the save file
 * rather than in a field, so setting it writes the file and then raises OnChangeStage for
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Championship stages; the current one is saved, the first on a new save.
/// </summary>
public class StageManager : MonoBehaviour
{
    public List<StageInfo> stages;

    static StageManager instance;

    public static int currentStage
    {
        get { return SerializationManager.ReadFileInt("currentStage", 0); }
        set
        {
            SerializationManager.SaveFile("currentStage", value);
            NotifyChangeStage();
        }
    }

    public delegate void EventHandler();
    public static event EventHandler OnChangeStage;
    public static void NotifyChangeStage()
    {
        if (OnChangeStage != null)
        {
            OnChangeStage();
        }
    }

    void Awake()
    {
        instance = this;
    }

    public static StageInfo GetCurrentStage()
    {
        // Needs Awake to have set instance, and the saved index must lie within stages.
        return instance.stages[currentStage];
    }
}
