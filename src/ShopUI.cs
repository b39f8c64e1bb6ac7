/*
 * Shop panel for one category, selected by type. ShowSelectUI reads the matching ownership byte
 * array from PlayerData, in which 0 means not owned. It pads that array to cover every item,
 * settles a saved "id:rate" discount, then unlocks owned items or locks unowned ones with their
 * discount and affordability. Buying runs ShowConfirmUnlock, then ConfirmUnlock, which spends
 * coins, sets the byte, and calls ShowSelectUI again to refresh every item. SelectItem hands an
 * owned id to GameplayController and is overridden for props.
 */
using System;
using UnityEngine;

public class ShopUI : MonoBehaviour
{
   public ShopType type;
   public ShopItem[] ListItem;

   public enum ShopType
   {
      Charater,
      Vehicle,
      Prop,
   }

   public GameObject confirmDialog;

   public void ShowSelectUI()
   {
      // Characters are the default array; the switch below replaces it for the other types.
      byte[] dataList = PlayerData.Dolls;
      switch(type)
      {
         case ShopType.Charater:
            dataList = PlayerData.Dolls;
            break;
         case ShopType.Vehicle:
            dataList = PlayerData.Vehicles;
            break;
         case ShopType.Prop:
            dataList = PlayerData.Props;
            break;
      }

      // Pads with zeros, meaning not owned, when more items exist than stored entries, and saves
      // the longer array. Every item id other than -1 must still be a valid index into the array.
      if(ListItem.Length > dataList.Length)
      {
         dataList = ExtendArray(dataList, ListItem.Length - dataList.Length);
         switch(type)
         {
            case ShopType.Charater:
               PlayerData.Dolls = dataList;
               break;
            case ShopType.Vehicle:
               PlayerData.Vehicles = dataList;
               break;
            case ShopType.Prop:
               PlayerData.Props = dataList;
               break;
            default:
               break;
         }
      }

      int id = -1;
      int discountRate = 0;
      switch(type)
      {
         case ShopType.Charater:
            // The saved discount has the form "id:rate", where rate is a whole percent. A negative
            // id means no item has been chosen yet.
            id = int.Parse(PlayerData.DiscountCharacter.Split(':')[0]);
            discountRate = int.Parse(PlayerData.DiscountCharacter.Split(':')[1]);

            // Picks a random unowned coin item to receive the discount and saves it, so later
            // openings reuse the same choice. If no item qualifies, the negative id is written
            // back and nothing is discounted.
            if(id < 0)
            {
               System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();

               foreach(ShopItem item in ListItem)
               {
                  // Character picks skip ids 0 and below, so id 0 is never discounted.
                  if(item.id > 0 && dataList[item.id] == 0 && item.buyType == SHOP_BUY_TYPE.COIN)
                  {
                     ids.Add(item.id);
                  }
               }

               if(ids.Count > 0)
                  id = ids[UnityEngine.Random.Range(0, ids.Count)];

               PlayerData.DiscountCharacter = id + ":" + discountRate;
               Debug.Log(PlayerData.DiscountCharacter);
            }
            break;
         case ShopType.Vehicle:
            id = int.Parse(PlayerData.DiscountVehicle.Split(':')[0]);
            discountRate = int.Parse(PlayerData.DiscountVehicle.Split(':')[1]);
            if(id < 0)
            {
               System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();

               foreach(ShopItem item in ListItem)
               {
                  // Vehicle picks exclude only -1, so vehicle id 0 can be discounted.
                  if(item.id != -1 && dataList[item.id] == 0 && item.buyType == SHOP_BUY_TYPE.COIN)
                  {
                     ids.Add(item.id);
                     Debug.Log(item.id);
                  }
               }

               if(ids.Count > 0)
                  id = ids[UnityEngine.Random.Range(0, ids.Count)];

               PlayerData.DiscountVehicle = id + ":" + discountRate;
            }
            break;
         // Props never get a discount, so id stays -1 and the rate stays 0.
         default:
            break;
      }

      // The id -1 entry and owned entries are unlocked. Each unowned entry gets the discount only
      // if it is the chosen id, and its lock state reflects whether the player's coins cover the
      // discounted price.
      for(int i = 0; i < ListItem.Length; i++)
      {
         if(ListItem[i].id != -1)
         {
            if(dataList[ListItem[i].id] == 0)
            {
               if(ListItem[i].id == id)
               {
                  // The percent becomes a fraction, so 30 is passed as 0.3.
                  ListItem[i].SetDiscountRate(discountRate / 100f);
               }
               else
               {
                  ListItem[i].SetDiscountRate(0);
               }

               ListItem[i].LockItem(PlayerData.Coin >= ListItem[i].realPrice);
            }
            else
            {
               ListItem[i].UnlockItem();
            }
         }
         else
         {
            ListItem[i].UnlockItem();
         }
      }

      gameObject.SetActive(true);
   }

   protected ShopItem _currentSelectedItem;

   /// <summary>
   /// Opens the dialog only when the player can afford the item. The item name is read from the
   /// item's first child label, and the item is remembered for ConfirmUnlock.
   /// </summary>
   public void ShowConfirmUnlock(ShopItem item)
   {
      if(PlayerData.Coin >= item.realPrice)
      {
         _currentSelectedItem = item;

         string name = item.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text;
         confirmDialog.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = string.Format("Do you want to buy {0} ?", name);
         confirmDialog.SetActive(true);
      }
   }

   public void HideConfirmUnlock()
   {
      confirmDialog.SetActive(false);
   }

   /// <summary>
   /// Checks the price again, because coins may have changed while the dialog was open.
   /// </summary>
   public void ConfirmUnlock()
   {
      if(PlayerData.Coin < _currentSelectedItem.realPrice)
         return;

      PlayerData.Coin -= _currentSelectedItem.realPrice;
      GameplayController.instance.gameUI.ShowCoin();
      // Sets the bought id's byte to 1 and assigns the array back through the matching PlayerData
      // property.
      switch(type)
      {
         case ShopType.Charater:
            byte[] currentDolls = PlayerData.Dolls;
            currentDolls[_currentSelectedItem.id] = 1;
            PlayerData.Dolls = currentDolls;
            break;
         case ShopType.Vehicle:
            byte[] vehicles = PlayerData.Vehicles;
            vehicles[_currentSelectedItem.id] = 1;
            PlayerData.Vehicles = vehicles;
            break;
         case ShopType.Prop:
            byte[] props = PlayerData.Props;
            props[_currentSelectedItem.id] = 1;
            PlayerData.Props = props;
            break;
         default:
            break;
      }
      _currentSelectedItem.UnlockItem();
      HideConfirmUnlock();
      // Rebuilding the whole list updates the lock shake and price color of every other item for
      // the reduced coin total.
      ShowSelectUI();
   }

   /// <summary>
   /// Props do nothing here; PropsUI overrides this to place them.
   /// </summary>
   public virtual void SelectItem(int id)
   {                     
      switch(type)
      {
         case ShopType.Charater:
            GameplayController.instance.SelectCharacter(id);
            break;
         case ShopType.Vehicle:
            GameplayController.instance.SelectVehicle(id);
            break;
         case ShopType.Prop:
            break;
         default:
            break;
      }
   }

   public void HideUI()
   {
      gameObject.SetActive(false);
   }

   /// <summary>
   /// Returns a new array with the old values followed by zeros. For example, [1,0,1] extended by 2
   /// gives [1,0,1,0,0].
   /// </summary>
   byte[] ExtendArray(byte[] input, int extendSize)
   {
      byte[] outputArr = new byte[input.Length + extendSize];

      for(int i = 0; i < input.Length; i++)
      {
         outputArr[i] = input[i];
      }

      for(int i = input.Length; i < outputArr.Length; i++)
      {
         outputArr[i] = 0;
      }

      return outputArr;
   }
}
