/*
 * Shows one online-reward milestone with its prize and its time as mm:ss; a tick replaces the time
 * once the milestone is done.
 */
using UnityEngine;

public class OnlineItem : MonoBehaviour {
    public UILabel lbPrize;
    public UILabel lbTime;
    public GameObject tick;
    public UISprite nen;
    public void SetItem (int prize, int min, int sec, bool done){
        lbPrize.text = prize + string.Empty;
        // "00" pads to two digits, so 5 minutes 0 seconds shows as 05:00.
        lbTime.text = min.ToString ("00") + ":" + sec.ToString ("00");

        if (done) {
            tick.SetActive (true);
            lbTime.gameObject.SetActive (false);
        }
        else
        {
            tick.SetActive(false);
            lbTime.gameObject.SetActive(true);
        }
    }
}
