/*
 * Ad API enumerations: seven screen positions, three gender values starting at Unknown, and one
 * native ad type.
 */
namespace GoogleMobileAds.Api
{
   public enum AdPosition
   {
      Top,
      Bottom,
      TopLeft,
      TopRight,
      BottomLeft,
      BottomRight,
      Center,
   }

   public enum Gender
   {
      Unknown,
      Male,
      Female,
   }

   public enum NativeAdType
   {
      CustomTemplate,
   }
}
