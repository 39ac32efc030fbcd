using System;
using System.Collections;
using EscapeEngine;
using UnityEngine;

namespace CustomPromotion
{
    public static class PromotionManager
    {
        /// <summary>
        /// Fetches the promo XML from the address in CustomPromotionSettings for this platform and
        /// builds its feature, which calls onLoaded once the feature's image has arrived. Gives up,
        /// without calling back, when the XML fails or takes longer than timeout seconds.
        /// </summary>
        public static IEnumerator LoadDefaultInfoForServer(Action<FeatureInfo> onLoaded, float timeout)
        {
            CustomPromotionSettings settings = SettingsSystem.ApplicationSettings.Get(typeof(CustomPromotionSettings)) as CustomPromotionSettings;
            string url = Platform.CurrentPlatform == Platforms.Android ? settings.XmlServerAndroidUrl : settings.XmlURL;

            WWWLoadingObject? result = null;
            WWWLoading.CreateLoading().DownloadObject(url, (loaded, key) => result = loaded);

            float startTime = Time.time;
            while (result == null && Time.time - startTime < timeout)
            {
                yield return null;
            }

            if (result == null || result.Value.error != WWWLoadingError.None)
            {
                Debug.LogError("PromotionManager: promo info from [" + url + "] was not loaded.");
                yield break;
            }

            new FeatureInfo().LoadDefaultParamethersFromXml(result.Value.www.text, onLoaded);
        }
    }
}
