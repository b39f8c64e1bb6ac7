using UnityEngine;

/// <summary>
/// Settings kept across scenes. The first launch writes the saved arrays PlayerData needs.
/// </summary>
public class GameConfig : MonoBehaviour
{
    public static GameConfig instance;

    public int connectedMapID = 0;
    public bool sound = true;
    public bool vibrate = true;
    public bool slowMo = true;
    public int LanguageIndex = 0;
    public bool isLoadToLevels;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        if (PlayerData.IsFirstTime == 0)
        {
            // Character 0 is owned; vehicle ids 0..18 and prop ids 0..9 are not; maps 0..2 start at 0.
            PlayerData.Dolls = new byte[] { 1, 0, 0, 0, 0 };
            PlayerData.Vehicles = new byte[19];
            PlayerData.Props = new byte[10];
            PlayerData.LevelBest = new long[3];
            PlayerData.IsFirstTime = 1;
        }
    }
}
