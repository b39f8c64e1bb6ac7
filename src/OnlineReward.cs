/*
 * Runs the online reward dialog. A per-second counter climbs through milestones from 10 to 60
 * minutes, and each one passed unlocks coins. Progress is a day plus a reached stage, kept in
 * PlayerPrefs under "OnlineReward" through OnlineStage; a stored day before today resets the stage
 * to 0. When the counter reaches a stage above the stored one, counting stops and the collect view
 * appears. Collect pays every reward between the stored stage and the reached one, saves the new
 * stage and resumes counting until the last milestone.
 */
using UnityEngine;
using System.Collections;
using System;
public class OnlineReward : MonoBehaviour
{
    private int currentTime;
    private int savedStage;
    public GameObject dialog;
    public OnlineItem[] listItem;
    public GameObject tingObject;
    public BoxCollider collectBox;
    public UILabel title;
    public UILabel collectLabel;
    public UILabel minLabel;
    public UILabel secLabel;
    public UILabel minLabelOut;
    public UILabel secLabelOut;
    public GameObject timeRunOBJ;
    public UILabel lbCoin;

    /// <summary>
    /// Parallel arrays indexed by stage: stage i is reached at timeStage[i] seconds and pays
    /// rewardStage[i]; index 0 is the start point and pays nothing.
    /// </summary>
    private int[] timeStage = { 0, 10 * 60, 20 * 60, 30 * 60, 40 * 60, 50 * 60, 60 * 60 };
    private int[] rewardStage = { 0, 100, 200, 300, 500, 800, 1300 };

    public GameObject giftBox;
    public MenuGame mnGame;

    /// <summary>
    /// Each read parses PlayerPrefs into a new object, so changes to it last only if saved;
    /// assigning a value saves it.
    /// </summary>
    private OnlineStage oStage
    {
        get
        {
            return new OnlineStage(PlayerPrefs.GetString("OnlineReward", "18:12:1995:0"));
        }
        set
        {
            value.Save();
        }
    }

    void Start()
    {
        lbCoin.text = PlayerData.Coin + string.Empty;
        title.text = LanguageData.ONLINE_REWARD[GameConfig.instance.LanguageIndex];
        collectLabel.text = LanguageData.COLLECT[GameConfig.instance.LanguageIndex];
        // Date only, so the check below resets progress once per calendar day.
        DateTime d = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);

        if (oStage.onlineDay < d)
        {
            oStage = new OnlineStage(d, 0);
        }
        // Counting starts from the larger of the seconds since app start and the stored stage's
        // threshold, e.g. stage 2 stored with 300 s elapsed gives 1200.
        currentTime = Mathf.Max((int)Time.time, timeStage[oStage.stage]);
        // No timer runs once the last milestone at 3600 s has been reached.
        if (currentTime < timeStage[timeStage.Length - 1])
        {
            InvokeRepeating("increaseTime", 0, 1);
        }
    }

    void increaseTime()
    {
        currentTime++;

        minLabel.text = (currentTime / 60).ToString("00");
        secLabel.text = (currentTime % 60).ToString("00");

        minLabelOut.text = (currentTime / 60).ToString("00");
        secLabelOut.text = (currentTime % 60).ToString("00");
        // Stops on the first tick that reaches a stage above the stored one; ShowCollect records
        // that stage for Collect.
        if (hasReward())
        {
            CancelInvoke("increaseTime");

            ShowCollect(CheckTime(currentTime));
        }
    }
    int CheckTime(int cTime)
    {
        // Scans from the highest milestone down and returns the first stage whose threshold cTime
        // has reached, e.g. 1250 s gives 2, while anything below 600 s gives 0.
        for (int i = timeStage.Length - 1; i > 0; i--)
        {
            if (cTime >= timeStage[i])
            {
                return i;
            }
        }
        return 0;
    }

    public void ShowDiaglog()
    {
        int checkTime = CheckTime(currentTime);

        int online = oStage.stage;

        if (checkTime > online)
        {
            ShowCollect(checkTime);
        }
        else
        {
            ShowTime();
        }


        // Lightens the menu coin text while the dialog is open; Hide sets it back to dark grey.
        mnGame.cointextmenu.color = Color.white;
        dialog.SetActive(true);
    }

    public void Collect()
    {
        int online = oStage.stage;

        int reward = 0;
        // Sums every stage passed since the last collect, e.g. stored stage 1 and savedStage 3 pay
        // 200 + 300 = 500.
        for (int i = online + 1; i <= savedStage; i++)
        {
            reward += rewardStage[i];
        }

        PlayerData.Coin += reward;

        lbCoin.text = PlayerData.Coin + string.Empty;

        // Saves the new stage at once, so a reload doesn't pay the same stages again.
        oStage.UpdateStage(savedStage);

        Debug.Log("update ostage: " + savedStage);
        ShowTime();
        if (currentTime < timeStage[timeStage.Length - 1])
        {
            // Resumes counting after a 1 s delay if milestones remain.
            InvokeRepeating("increaseTime", 1, 1);
        }
    }

    void ShowCollect(int currentStage)
    {
        for(int i = 0; i < listItem.Length; i++)
        {
            // Item i shows milestone i + 1, so listItem can hold at most six entries; an item is
            // marked done once the counter's stage is above i.
            listItem[i].SetItem(rewardStage[i + 1], timeStage[i + 1] / 60, timeStage[i + 1] % 60, CheckTime(currentTime) > i);
        }
        // Enables the collect collider and label and hides the running clock.
        collectBox.enabled = true;
        collectLabel.gameObject.SetActive(true);
        timeRunOBJ.gameObject.SetActive(false);
        savedStage = currentStage;
        RungBox();
        tingObject.SetActive(true);
    }

    void ShowTime()
    {
        for (int i = 0; i < listItem.Length; i++)
        {
            listItem[i].SetItem(rewardStage[i + 1], timeStage[i + 1] / 60, timeStage[i + 1] % 60, CheckTime(currentTime) > i);
        }

        collectBox.enabled = false;
        collectLabel.gameObject.SetActive(false);
        timeRunOBJ.gameObject.SetActive(true);
        NgungRungBox();
        tingObject.SetActive(false);
    }

    private bool hasReward()
    {
        return CheckTime(currentTime) > oStage.stage;
    }

    public void Hide()
    {
        mnGame.cointextmenu.color = new Color32(50, 50, 50, 255);
        dialog.SetActive(false);
    }

    /// <summary>
    /// An existing iTween component means the shake is already running, so a second call adds no
    /// new one.
    /// </summary>
    void RungBox()
    {
        iTween itw = giftBox.GetComponent<iTween>();
        if (itw != null)
            return;
        Hashtable hash = new Hashtable();
        hash.Add("amount", new Vector3(0, 0, 40));
        hash.Add("time", 0.5f);
        hash.Add("delay", 0.25f);
        hash.Add("looptype", iTween.LoopType.pingPong);
        iTween.ShakeRotation(giftBox.gameObject, hash);
    }

    void NgungRungBox()
    {
        // Removing the tween and zeroing the rotation leaves the box upright.
        iTween itw = giftBox.GetComponent<iTween>();
        if (itw != null)
            Destroy(itw);
        giftBox.transform.localEulerAngles = Vector3.zero;
    }
}

/// <summary>
/// Online progress record: the day it belongs to and the highest stage collected, stored as
/// "day:month:year:stage".
/// </summary>
public class OnlineStage
{
    public DateTime onlineDay;
    public int stage;

    public OnlineStage(DateTime day, int stage)
    {
        this.onlineDay = day;
        this.stage = stage;
    }

    /// <summary>
    /// Parses the format that ToString writes; throws if a part is missing or not a number.
    /// </summary>
    public OnlineStage(string playerPrefInput)
    {
        string[] data = playerPrefInput.Split(':');
        int day = Int32.Parse(data[0]);
        int month = Int32.Parse(data[1]);
        int year = Int32.Parse(data[2]);

        stage = Int32.Parse(data[3]);

        onlineDay = new DateTime(year, month, day);
    }

    public void UpdateStage(int newStage)
    {
        stage = newStage;
        Save();
    }

    public void Save()
    {
         PlayerPrefs.SetString("OnlineReward", ToString());
    }

    public override string ToString()
    {
        return onlineDay.Day + ":" + onlineDay.Month + ":" + onlineDay.Year + ":" + stage;
    }
}
