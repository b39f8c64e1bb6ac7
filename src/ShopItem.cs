/*
 * One purchasable shop entry. ShopUI sets its discount and lock state and receives its selection.
 * The price, lock icon and counter children show whether the entry is bought with coins or by
 * watching videos. Coin entries ask the controller for a buy confirmation. Video entries play an
 * ad, add one to a per-item PlayerPrefs counter on each completed view, and unlock once the count
 * reaches price. Unlocked entries pass their id to the controller's SelectItem. The lock icon
 * shakes through an iTween ShakeRotation that StopLockAnimation removes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public enum SHOP_BUY_TYPE
{
   COIN, VIDEO, INAPP
}

public class ShopItem : MonoBehaviour
{
   /// <summary>
   /// Category code: 0 for characters, 1 for vehicles, 2 for props. It selects both the PlayerPrefs
   /// key prefix and the name table in ShowName.
   /// </summary>
   public int type;

   public int id;
   /// <summary>
   /// For coin entries this is the coin cost. For video entries it is the number of views needed to
   /// unlock.
   /// </summary>
   public int price;

   public float discount;
   public Text lbItemName;
   private bool unlocked = false;
   public ShopUI controller;

   /// <summary>
   /// The price after discount, truncated toward zero. For example, price 999 with discount 0.3
   /// gives 699.3, which becomes 699.
   /// </summary>
   public int realPrice
   {
      get
      {
         return (int) (price * (1f - discount));
      }
   }

   public GameObject sale;
   public Text saleAmount;

   /// <summary>
   /// PlayerPrefs key for the video-view counter, built from the category and the id. For example,
   /// type 1 and id 5 give "vehiclebuy5". Any other type yields the id digits alone.
   /// </summary>
   string prefString
   {
      get
      {
         string str = string.Empty;
         if(type == 0)
            str = "stickmanbuy";
         else if(type == 1)
            str = "vehiclebuy";
         else if(type == 2)
            str = "propbuy";
         str += id;
         return str;
      }
   }

   void Start()
   {
      ShowName(this.type, this.id, GameConfig.instance.LanguageIndex);
   }

   public SHOP_BUY_TYPE buyType;

   /// <summary>
   /// Shows the sale badge only for a positive rate. The badge text is the localized sale word plus
   /// the whole percent, so 0.25 shows "25%". The price label is also rewritten with realPrice at
   /// the new rate.
   /// </summary>
   public void SetDiscountRate(float rate)
   {
      discount = rate;
      sale.SetActive(discount > 0);
      saleAmount.text = LanguageData.SALE[GameConfig.instance.LanguageIndex] + "\n" + (int) (discount * 100) + "%";
      transform.GetChild(2).GetChild(2).GetComponent<Text>().text = realPrice.ToString();
   }

   /// <summary>
   /// Looks up the localized label for the category and id. A pair not listed here leaves the label
   /// empty.
   /// </summary>
   void ShowName(int type, int id, int langid)
   {
      string name = string.Empty;
      switch(type)
      {
         case 0:
            // Character ids run 0 to 4, and id 0 maps to the "none" label.
            switch(id)
            {
               case 0:
                  name = LanguageData.NONE[langid];
                  break;
               case 1:
                  name = LanguageData.BIG[langid];
                  break;
               case 2:
                  name = LanguageData.ZOMBIE[langid];
                  break;
               case 3:
                  name = LanguageData.PRIMAL[langid];
                  break;
               case 4:
                  name = LanguageData.COWBOY[langid];
                  break;
            }
            break;
         case 1:
            // Vehicle ids are listed out of numeric order, and -1 maps to the "none" label.
            switch(id)
            {
               case -1:
                  name = LanguageData.NONE[langid];
                  break;
               case 18:
                  name = LanguageData.WHEEL_CHAIR[langid];
                  break;
               case 12:
                  name = LanguageData.BED[langid];
                  break;
               case 14:
                  name = LanguageData.TABLE[langid];
                  break;
               case 0:
                  name = LanguageData.SHOP_CART[langid];
                  break;
               case 10:
                  name = LanguageData.TRUCK[langid];
                  break;
               case 16:
                  name = LanguageData.TUK_TUK[langid];
                  break;
               case 2:
                  name = LanguageData.SCOOTER[langid];
                  break;
               case 5:
                  name = LanguageData.MOTOBIKE[langid];
                  break;
               case 15:
                  name = LanguageData.TROLLEY[langid];
                  break;
               case 13:
                  name = LanguageData.ROLLERS[langid];
                  break;
               case 11:
                  name = LanguageData.CRANE[langid];
                  break;
               case 3:
                  name = LanguageData.IOS_BED[langid];
                  break;
               case 1:
                  name = LanguageData.IOS_CHAIR[langid];
                  break;
               case 6:
                  name = LanguageData.IOS_FITBALL[langid];
                  break;
               case 7:
                  name = LanguageData.IOS_JEEP[langid];
                  break;
               case 4:
                  name = LanguageData.IOS_SKATE[langid];
                  break;
               case 8:
                  name = LanguageData.IOS_SPORTBIKE[langid];
                  break;
               case 9:
                  name = LanguageData.IOS_SPORTCAR[langid];
                  break;
            }
            break;
         case 2:
            // Prop ids are likewise listed out of order, with -1 as "none".
            switch(id)
            {
               case -1:
                  name = LanguageData.NONE[langid];
                  break;
               case 0:
                  name = LanguageData.BRICK_WALL[langid];
                  break;
               case 1:
                  name = LanguageData.SMALL_RAMP[langid];
                  break;
               case 3:
                  name = LanguageData.MEDIUM_RAMP[langid];
                  break;
               case 5:
                  name = LanguageData.TNT[langid];
                  break;
               case 7:
                  name = LanguageData.TNT3[langid];
                  break;
               case 9:
                  name = LanguageData.ARROW_TURRET[langid];
                  break;
               case 2:
                  name = LanguageData.CINDER_BRICK_WALL[langid];
                  break;
               case 4:
                  name = LanguageData.BIG_RAMP[langid];
                  break;
               case 6:
                  name = LanguageData.STEAM[langid];
                  break;
               case 8:
                  name = LanguageData.SAW[langid];
                  break;
            }
            break;
      }

      lbItemName.text = name;
   }

   /// <summary>
   /// Coin entries show the first lock group. When the player can afford the item, the lock shakes
   /// and the price text is tinted green; otherwise the shake stops and the price is black. Video
   /// and in-app entries show the second lock group and the view counter instead.
   /// </summary>
   public void LockItem(bool canUnlock)
   {
      unlocked = false;
      if(buyType == SHOP_BUY_TYPE.COIN)
      {
         lock1Gr.SetActive(true);
         lock2Gr.SetActive(false);

         if(canUnlock)
         {
            PlayLockAnimation();
            transform.GetChild(2).GetChild(2).GetComponent<Text>().color = new Color(0x32 / 255f, 0x64 / 255f, 0x32 / 255f);
         }
         else
         {
            StopLockAnimation();
            this.transform.GetChild(2).GetChild(2).GetComponent<Text>().color = Color.black;
         }

         // The id -1 entry keeps its icon at full opacity. Every other locked coin entry is dimmed
         // to half alpha.
         if(id == -1)
            return;
         transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
      }
      else
      {
         lock1Gr.SetActive(false);
         lock2Gr.SetActive(true);
         UpdateVideoAmount();
      }
   }

   void UpdateVideoAmount()
   {
      lbcount.color = Color.white;
      int amount = PlayerPrefs.GetInt(prefString, 0);
      // Rich-text progress with the views so far and the target in separate colors, for example
      // "2/5".
      lbcount.text = "<color=#AE1919FF>" + amount + "</color><color=#323232FF>/" + price + "</color>";
   }

   /// <summary>
   /// Hides the price and lock panel at child 2. For the id -1 entry, it stops there without
   /// restoring the icon alpha or touching the lock graphics.
   /// </summary>
   public void UnlockItem()
   {
      unlocked = true;
      transform.GetChild(2).gameObject.SetActive(false);

      if(id == -1)
         return;

      transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
      StopLockAnimation();
      lock1Gr.SetActive(false);
      lock2Gr.SetActive(false);
   }

   /// <summary>
   /// Unlocked entries go straight to the controller. Locked entries act by buy type, and in-app
   /// entries do nothing here.
   /// </summary>
   public void SelectItems()
   {
      Debug.Log("unlocked = " + unlocked);

      if(unlocked)
      {
         controller.SelectItem(this.id);
      }
      else
      {
         switch(buyType)
         {
            case SHOP_BUY_TYPE.COIN:
               controller.ShowConfirmUnlock(this);
               break;
            case SHOP_BUY_TYPE.VIDEO:
               // The ad manager receives this event and calls callsucessshopitemvideo through it,
               // so a view counts only through the ad's callback.
               UnityEngine.Events.UnityEvent unityEvent = new UnityEngine.Events.UnityEvent();
               unityEvent.AddListener(callsucessshopitemvideo);
               AdManager.Instance.ShowAd(unityEvent, string.Empty);
               break;

            case SHOP_BUY_TYPE.INAPP:
               break;
         }
      }
   }

   /// <summary>
   /// Adds one view and unlocks once the count reaches price. For example, with price 3 and a count
   /// of 2, the count becomes 3 and the item unlocks. If the count already meets price, it unlocks
   /// without adding a view.
   /// </summary>
   public void callsucessshopitemvideo()
   {
      int amount = PlayerPrefs.GetInt(prefString, 0);
      if(amount >= price)
      {
         UnlockItem();
         return;
      }

      amount++;
      PlayerPrefs.SetInt(prefString, amount);
      UpdateVideoAmount();

      if(PlayerPrefs.GetInt(prefString) >= price)
      {
         UnlockItem();
      }
   }

   private void PlayLockAnimation()
   {
      ToDefault();
   }

   /// <summary>
   /// Rocks the lock icon up to 40 degrees around z for 0.5 s, after a 0.25 s delay, looping back
   /// and forth until StopLockAnimation removes the tween.
   /// </summary>
   private void SingleLock()
   {
      Hashtable hs = new Hashtable();
      hs.Add("amount", new Vector3(0, 0, 40));
      hs.Add("time", 0.5f);
      hs.Add("delay", 0.25f);
      hs.Add("looptype", iTween.LoopType.pingPong);
      iTween.ShakeRotation(lockIcon.gameObject, hs);
   }

   public Transform lockIcon;

   /// <summary>
   /// Zeroes the icon rotation before shaking, so the shake starts from rest.
   /// </summary>
   void ToDefault()
   {
      lockIcon.transform.localEulerAngles = Vector3.zero;
      SingleLock();
   }

   /// <summary>
   /// Destroys the iTween component found on the icon to end the loop, then resets its rotation to
   /// rest.
   /// </summary>
   void StopLockAnimation()
   {
      iTween tween = lockIcon.GetComponent<iTween>();
      if(tween != null)
      {
         Destroy(tween);
      }

      lockIcon.transform.localEulerAngles = Vector3.zero;
   }

   public GameObject lock1Gr, lock2Gr;
   public Text lbcount;
}
