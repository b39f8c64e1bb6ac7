/*
 * Drives the in-game HUD. It shows score, best score and coins, opens the pause, shop and goal
 * panels, and passes pose, vehicle and reset buttons on to GameplayController.instance. While the
 * power bar is held, Update moves its value back and forth between 0 and 1; letting go starts the
 * push. Start registers this object as the purchase listener. onSuccessPurchase only raises a
 * flag, and the next Update credits savedCoin, doubled while PlayerData.doubleIAPFirstTime holds 1
 * at savedID, then clears that entry and refreshes the coin label and shop items. The tapped shop
 * item must set savedID and savedCoin before the purchase succeeds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using listener;

public class IngameUI : MonoBehaviour, shopcoinsListener{

    /// <summary>
    /// Base per-step change of the power bar, and the value delta is reset to.
    /// </summary>
    private const float FIXED_DELTA = 0.04f;
    /// <summary>
    /// True between pointer down and pointer up on the power bar; ProcPowerBar does nothing while
    /// false.
    /// </summary>
    private bool pBarDown;
    private float delta = FIXED_DELTA;
    /// <summary>
    /// Direction of travel: +1 fills toward 1, -1 drains toward 0; ProcPowerBar flips it at either
    /// end.
    /// </summary>
    private float mul = 1f;
    public Text score;
    public Text bestScore;
    public Text coin;
    public GameObject buttonProps;
    public GameObject buttonOverview;
    public GameObject PauseGroup;
    public GameObject Goal;
    public GameObject panelshopcoins;


    /// <summary>
    /// Set by the purchase callback and consumed in Update, so the coin grant runs in the frame
    /// loop.
    /// </summary>
    private bool issuccesspurchase;
    /// <summary>
    /// Index into the colon-separated PlayerData.doubleIAPFirstTime list and coin amount of the
    /// last item whose purchase was started; ItemInappCanvas.callpurchase writes both.
    /// </summary>
    public int savedID;
    public long savedCoin;

    public ItemInappCanvas[] listInAppItem;
    public WatchAdsTryLuck adsPanel;

    // Use this for initialization
    void Start () {
        issuccesspurchase = false;
        PurchaseInappHandler.Instance.setShopcoinListner(this);
    }

    void Update()
    {
        if(issuccesspurchase)
        {
            issuccesspurchase = false;

            // A 1 at savedID means this item's first purchase pays double, e.g. savedCoin 500 adds
            // 1000, while any other value adds 500; int.Parse throws if the entry isn't numeric.
            if(int.Parse(PlayerData.doubleIAPFirstTime.Split(':')[savedID]) == 1)
            {
                PlayerData.Coin += savedCoin * 2;
            } else
            {
                PlayerData.Coin += savedCoin;
            }

            ShowCoin();
            // Clearing the entry after crediting limits the double bonus to one use per item; the
            // item icons are then redrawn from the updated string.
            UpdateSavedPrefData();
            UpdateListInAppItem();
        }
        ProcPowerBar();
    }
    void UpdateListInAppItem()
    {
        foreach(ItemInappCanvas g in listInAppItem)
        {
            g.ShowFirstTime();
        }
    }
    void UpdateSavedPrefData()
    {
        // Rebuilds the list with only the savedID entry set to "0", keeping every other entry and
        // the separator.
        string[] arrayOfState = PlayerData.doubleIAPFirstTime.Split(':');
        arrayOfState[savedID] = "0";

        PlayerData.doubleIAPFirstTime = string.Join(":", arrayOfState);
    }

    public void ShowPropButton(bool state){
        buttonProps.SetActive (state);
		// Moves the overview button right while the props button is shown and left while it is
		// hidden.
		buttonOverview.transform.localPosition = (state == true) ? new Vector3 (835.3f, 75f, 0f) : new Vector3 (667.7f, 75f, 0f);
	}

    public void OnDownPowerBar(BaseEventData evt){
        pBarDown = true;
        GameplayController.instance.pBar.HideTapHold ();
    }

    public void OnUpPowerBar(BaseEventData evt){
        pBarDown = false;
        // The push starts with whatever value the bar holds at the moment of release.
        GameplayController.instance.StartPush ();
    }

    public void OnClickResetPowerbar()
    {
        ShowAdmob.Instance.ShowInterstitial();
        // Resets step size, bar value and pose together so the next hold starts from an empty bar.
        delta = FIXED_DELTA;
        GameplayController.instance.pBar.Value = 0;
        GameplayController.instance.ResetPose ();
        GameplayController.instance.StopRecordGame();
    }

    private void ProcPowerBar(){
        if (!pBarDown)
            return;

        // Reversing at either end makes a held bar bounce between 0 and 1.
        if (GameplayController.instance.pBar.Value >= 1f)
            mul = -1f;

        if (GameplayController.instance.pBar.Value <= 0f)
            mul = 1f;

        // The step shrinks as the bar fills: 0.04 × 1.2 = 0.048 at value 0, 0.028 at 0.5 and 0.008
        // at 1, so the bar moves slowest near the top; Abs keeps the size positive before mul sets
        // the sign.
        delta = Mathf.Abs(FIXED_DELTA * (1 - GameplayController.instance.pBar.Value + 0.2f));
        delta *= mul;
        GameplayController.instance.pBar.Value += delta;
    }
	public void ShowScore(long score, long best){
		this.score.text = "SCORE: " + score.ToString ();
		bestScore.text = "BEST: " + best.ToString ();
	}

	public void NextPose(){
		GameplayController.instance.NextPose ();
	}

	public void PrevPose(){
		GameplayController.instance.PrevPose ();
	}

    public void ShopCoins(){
		panelshopcoins.SetActive (true);
        UpdateListInAppItem();
	}

	public void CloseShopCoins(){
		panelshopcoins.SetActive (false);
	}

	public void SelectVehicle(int vehicleID)
	{
		GameplayController.instance.SelectVehicle(vehicleID);
	}

	public void PauseGame(){
		PauseGroup.SetActive (true);
        GameplayController.instance.buttonAds.SetActive(false);
		// timeScale 0 freezes time-scaled updates until ResumeGame or ToMenu sets it back to 1.
		Time.timeScale = 0;
	}

	public void ResumeGame(){
		Time.timeScale = 1;
		PauseGroup.SetActive (false);
		
		// The ads button comes back only if the game is still in the PREPARE state.
		if(GameplayController.instance.CheckState(GameState.State.PREPARE))
			GameplayController.instance.buttonAds.SetActive(true);
		else
			GameplayController.instance.buttonAds.SetActive(false);
	}

	public void ToMenu(){
		// Restores normal time before the menu loads, since this can be called while paused.
		Time.timeScale = 1;
	    GameplayController.instance.StopRecordGame();
		GameConfig.instance.isLoadToLevels = true;
		AutoFade.LoadLevel ("MenuGame", 0.5f, 0f, Color.clear);
        ShowAdmob.Instance.ShowInterstitial();
	}

	public void ShowGoal(float timer, Goal goal)
	{
		// A timer of -1 skips the goal panel; 0 shows it with no auto-hide, and a positive value
		// hides it after that many seconds.
		if (timer == -1f)
			return;
		
		// Children 3, 4 and 5 of Goal must carry Text components for reward, description and
		// progress; GetChild throws if Goal has fewer children.
		Goal.transform.GetChild(3).GetComponent<Text> ().text = goal.Reward.ToString();
		Goal.transform.GetChild(4).GetComponent<Text> ().text = goal.Description;
		Goal.transform.GetChild(5).GetComponent<Text> ().text = goal.GetAmountDescription(PlayerData.CurrentLevelPlayedAmount);
		// Progress text turns green once the goal is met for the current played amount and grey
		// otherwise.
		if(goal.CheckForComplete(PlayerData.CurrentLevelPlayedAmount))
	    Goal.transform.GetChild(5).GetComponent<Text>().color = new Color32(53, 187, 12, 255);
		else
		Goal.transform.GetChild(5).GetComponent<Text>().color = new Color32(204, 204, 204, 255);
		Goal.SetActive (true);
		if (timer > 0)
			Invoke ("HideGoal", timer);
	}

	public void HideGoal(){
		Goal.SetActive (false);
	}

    public void ShowWatchAds()
    {
        adsPanel.ShowPanel();
    }

    public void ShowCoin()
    {
        coin.text = PlayerData.Coin.ToString();
    }

    //COIN EAT
    public TweenPosition coinprefab;
    /// <summary>
    /// Called by the purchase handler; only sets the flag that Update acts on.
    /// </summary>
    public void onSuccessPurchase()
    {
        issuccesspurchase = true;
    }

    public void ShowCoinEatOnMap(Vector3 spawnPosition)
    {
        TweenPosition g = Instantiate(coinprefab, transform);
        g.PlayForward();
    }
}
