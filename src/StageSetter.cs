/*
 * Shows the current stage's name, logo and icon and redraws on stage changes. LoadStage saves the
 * race settings in PlayerPrefs, shows the loading panel and loads the stage's scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageSetter : MonoBehaviour
{
    [Header("UI References")]
    public GameObject loadingPanel;
    public Text stageName;
    public Image stageLogo;
    public Image stageIcon;

    void OnEnable()
    {
        SetStage();
        StageManager.OnChangeStage += SetStage;
    }

    void OnDisable()
    {
        StageManager.OnChangeStage -= SetStage;
    }

    void SetStage()
    {
        StageInfo s = StageManager.GetCurrentStage();
        stageName.text = s.stageName;
        stageLogo.sprite = s.logo;
        stageIcon.sprite = s.icon;
    }

    /// <summary>
    /// GameSetup must run before the scene load, so the settings are saved before the new scene
    /// starts.
    /// </summary>
    public void LoadStage()
    {
        GameSetup();

        Debug.Log("Load stage " + StageManager.GetCurrentStage().sceneName);
        SceneManager.LoadScene(StageManager.GetCurrentStage().sceneName);

        AnalyticsManager.instance.SendEvent("Play", "Championship", string.Empty, -1);
    }

    /// <summary>
    /// Sets championship mode and saves the selected bike key, the circuit race type and the stage
    /// difficulty. It also saves fixed values: 15 opponents, 5 laps and one track name.
    /// </summary>
    void GameSetup()
    {
        GuiManager.currentGameMode = GuiManager.GameModes.Championship;

        PlayerPrefs.SetString("PlayerVehicle", ItemSetter.GetSelectedBike().key);
        PlayerPrefs.SetString("RaceType", "Circuit");
        PlayerPrefs.SetString("AiDifficulty", StageManager.GetCurrentStage().difficulty.ToString());
        PlayerPrefs.SetInt("Opponents", 15);
        PlayerPrefs.SetInt("Laps", 5);

        PlayerPrefs.SetString("TrackName", "Track005");

        loadingPanel.SetActive(true);
    }
}
