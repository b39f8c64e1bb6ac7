/*
 * Fills in and shows the end-of-run summary: coins earned, scores per category with their counts,
 * and a vehicle row that is hidden when its score is 0. Each opening counts toward a rating
 * prompt, which appears on every fifth opening until the player rates or picks Never; that choice
 * is kept in PlayerPrefs under "RateGame".
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEndGame : MonoBehaviour
{
    public Text CoinText;
    public Text DamageText;
    public Text AirText;
    public Text FlipText;
    public Text BoneText;
    public Text VehicleText;
    public void OpenPanelEndGame(PlayerScore score, int airTime, int flipTimes, int boneCount, int partCount, int _selectedID, int _currentSelectVehicle, int additionalCoin)
    {
        // Selected ids 0 to 2 combined with vehicle -1 or 1 to 4 earn one coin per 45 points; any
        // other combination earns one per 50.
        if ((_selectedID == 0 || _selectedID == 1 || _selectedID == 2) && (_currentSelectVehicle == -1 || _currentSelectVehicle == 1 || _currentSelectVehicle == 2 || _currentSelectVehicle == 3 || _currentSelectVehicle == 4))
        {
            if (additionalCoin > 0)
            {
                // Each additional coin adds 10, e.g. TotalScore 900 with additionalCoin 2 gives
                // 900/45 + 20 = 40; the cast drops any fraction.
                CoinText.text = string.Empty + (int)((score.TotalScore / 45f) + (additionalCoin * 10));
            }
            else
            {
                CoinText.text = string.Empty + (int)(score.TotalScore / 45f);
            }
        }
        else
        {
            if (additionalCoin > 0)
            {
                CoinText.text = string.Empty + (int)((score.TotalScore / 50f) + (additionalCoin * 10));
            }
            else
            {
                CoinText.text = string.Empty + (int)(score.TotalScore / 50f);
            }
        }
        
        DamageText.text = score.DamageScore.ToString();
        AirText.text = score.AirScore + " (~" + airTime + " seconds)";
        FlipText.text = score.FlipScore + " (" + flipTimes + " flips)";
        BoneText.text = score.BreakScore + " (" + boneCount + " times)";
        // Toggles the object two levels above the vehicle label, depending on whether any vehicle
        // score was earned.
        if (score.VehicleScore == 0)
            VehicleText.transform.parent.parent.gameObject.SetActive(false);
        else
        {
            VehicleText.transform.parent.parent.gameObject.SetActive(true);
            VehicleText.text = score.VehicleScore + " (" + partCount + " parts)";
        }
        ShowRateDialog();
        gameObject.SetActive(true);
        
    }

    public void HidePanelEndGame()
    {
        gameObject.SetActive(false);
    }
    #region RATE
    private bool rateGame
    {
        get
        {
            return PlayerPrefs.GetInt("RateGame", 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("RateGame", value ? 1 : 0);
        }
    }
    /// <summary>
    /// This count lives only in this instance and is not saved.
    /// </summary>
    int playcount;
    public GameObject dialog;

    public void ShowRateDialog()
    {
        playcount++;
        if (playcount >= 5 && !rateGame)
        {
            playcount = 0;
            dialog.SetActive(true);
        }
    }

    public void Rate()
    {
        // Rating gives 1000 coins once and ends future prompts; Later only closes the dialog, and
        // Never ends prompts without giving coins.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fenvazo.stickmancrashing");
        PlayerData.Coin += 1000;
        rateGame = true;
        GameplayController.instance.gameUI.ShowCoin();
        dialog.SetActive(false);
    }

    public void Later()
    {
        dialog.SetActive(false);
    }

    public void Never()
    {
        rateGame = true;
        dialog.SetActive(false);
    }
    #endregion
}
