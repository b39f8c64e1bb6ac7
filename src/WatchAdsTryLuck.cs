/*
 * A slot-style coin reward. WatchAds blanks three digit texts and asks AdManager to show an ad
 * with PlayCoin as the reward listener. PlayCoin picks the prize and starts a two-second roll in
 * Update, which then shows the prize digit by digit and adds it to PlayerData.Coin.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchAdsTryLuck : MonoBehaviour
{
    public Text one;
    public Text two;
    public Text three;

    bool _isPlayCoin;
    float _timeRun = 2;
    bool _islimit;

    int _nextCoin;

    void Update()
    {
        if (_isPlayCoin == true)
        {
            // Integer Random.Range excludes its maximum, so each frame shows one digit from 0 to 8
            // on all three texts.
            string rand = UnityEngine.Random.Range(0, 9).ToString();

            one.text = rand;
            two.text = rand;
            three.text = rand;


            _timeRun -= Time.deltaTime;

            if (_timeRun < 0)
            {
                _isPlayCoin = false;
                ShowReward(_nextCoin);
            }
        }
    }

    public void ShowPanel()
    {
        if (_islimit == true)
            return;

        gameObject.SetActive(true);
    }

    public void HidePanel()
    {
        gameObject.SetActive(false);
    }

    public void WatchAds()
    {
        one.text = "-";
        two.text = "-";
        three.text = "-";

        var reward = new UnityEngine.Events.UnityEvent();

        reward.AddListener(PlayCoin);

        AdManager.Instance.ShowAd(reward, string.Empty);
    }

    public void PlayCoin()
    {
        // Gives 100 to 998, so the prize always has three digits.
        _nextCoin = UnityEngine.Random.Range(100, 999);
        _timeRun = 2;
        _isPlayCoin = true;
    }

    void ShowReward(int reward)
    {
        // Splits the prize into digits, e.g. 472 shows 4, 7 and 2.
        one.text = (reward / 100) + "";
        two.text = ((reward % 100) / 10) + "";
        three.text = ((reward % 10)) + "";

        PlayerData.Coin += reward;

        FindObjectOfType<IngameUI>().ShowCoin();
    }
}
