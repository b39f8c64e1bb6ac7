/*
 * Contracts that platform ad clients implement. An ad loader takes a request in LoadAd and reports
 * back through either a load-failure event or a custom-native-loaded event. A custom native
 * template client exposes the template id, its text, image bytes and asset names, and reports
 * clicks and impressions. Two single-method initializers start the mobile ads SDK and the AppLovin
 * mediation adapter.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
   public interface IAdLoaderClient
   {
      event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

      event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

      void LoadAd(AdRequest request);
   }

   public interface ICustomNativeTemplateClient
   {
      string GetTemplateId();

      byte[] GetImageByteArray(string key);

      List<string> GetAvailableAssetNames();

      string GetText(string key);

      void PerformClick(string assetName);

      void RecordImpression();
   }

   public interface IMobileAdsClient
   {
      void Initialize(string appId);
   }
}

namespace GoogleMobileAds.Common.Mediation.AppLovin
{
   public interface IAppLovinClient
   {
      void Initialize();
   }
}
