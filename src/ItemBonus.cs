/*
 * Fills one day cell of a daily bonus list. Today's cell is unlocked and highlighted; earlier days
 * show a tick, later days a locker, and both are greyed.
 */
using UnityEngine;

public class ItemBonus : MonoBehaviour
{
    public DailyPanel dp;
    public UILabel lbAmount;
    public UILabel lbDay;
    private int amount;
    public GameObject locker;
    public GameObject tick;
    public void ShowItem(int amount, int day, int today)
    {
        this.amount = amount;
        lbAmount.text = amount + string.Empty;

        if (day == today)
        {
            locker.SetActive(false);
            lbDay.text = LanguageData.TODAY[GameConfig.instance.LanguageIndex];
            lbAmount.color = Color.black;
            lbDay.color = new Color32(86, 33, 10, 255);
        }
        else 
        {
            locker.SetActive(day > today);

            tick.SetActive(day < today);
            // Days are zero-based here, so the label shows day + 1 and day 0 reads as "1".
            lbDay.text = LanguageData.DAY[GameConfig.instance.LanguageIndex] + " " + (day + 1);
            lbAmount.color = Color.gray;
            lbDay.color = Color.gray;
        }
    }

}
