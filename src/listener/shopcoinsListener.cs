/*
 * Callback contract for a successful coin purchase, implemented by ShopCoins.
 */
namespace listener
{
   public interface shopcoinsListener
   {
      void onSuccessPurchase();
   }
}
