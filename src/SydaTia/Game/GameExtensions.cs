/*
 * Static helpers for ads, sharing, image naming and math. PlayAd checks readiness through
 * IsRewardReady. It then either shows a rewarded ad through the builder and runs the callback
 * after a finished view, or shows a no-ads message chosen by the shared miss counter. ShareGame
 * logs an analytics event before passing fixed text and a URL to the social manager.
 * dicimalToFraction turns a float's decimal text into a reduced numerator and denominator.
 */
using DG.Tweening;
using Ixberex;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public static class GameExtensions
    {
        /// <summary>
        /// Counts consecutive PlayAd calls that found no ad ready. It resets to zero as soon as an
        /// ad is ready, not when the ad finishes.
        /// </summary>
        private static int m_AdNotRewardCount;
        
        public static bool IsRewardReady(string adInterface)
        {
            var ad = AdsMgr.S.GetAdInterface(adInterface);
            // An unknown interface name gives null, which counts as not ready.
            return ad != null && ad.isAdReady;
        }

        public const string SHARE_TITLE = "Let's play!";
        public const string SHARE_DESC = "Such a Funny Game!";
        public const string SHARE_URL = "https://play.google.com/";

        public static void ShareGame()
        {
            DataAnalysisMgr.S.CustomEvent("ShareGameLink", null);
            SocialMgr.S.ShareTextWithURL(SHARE_TITLE, SHARE_DESC, SHARE_URL);
        }

        /// <summary>
        /// For example, "btn" becomes "btn_h".
        /// </summary>
        public static string GetMaskImg(string name)
        {
            return name + "_h";
        }
        /// <summary>
        /// Gives degrees in (-180, 180]. The lengths of v1 and v2 cancel out, but n should be a
        /// unit vector. With v1 right, v2 up and n forward, the cross product is forward, so the
        /// result is atan2(1, 0) = 90; with v1 and v2 swapped it is -90.
        /// </summary>
        public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
        {
            return Mathf.Atan2(
                Vector3.Dot(n, Vector3.Cross(v1, v2)),
                Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
        }

        public static void PlayAd(string tag, System.Action callBack, string inter = "Reward0")
        {
            if (GameExtensions.IsRewardReady(inter))
            {
                TSingleton<EventSystem>.S.Send(EventID.CheckVideoCount);
                m_AdNotRewardCount = 0;
                AdDisplayer.Builder()
                    .SetOnAdShowResultCallback((isExposured, isFinish, isPlayRewardAd, placement) =>
                    {
                        // The callback runs only when the ad was both exposed and finished, so a
                        // skipped ad grants nothing.
                        if (isExposured && isFinish)
                        {
                            callBack();
                        }
                    })
                    .SetForceShow(true)
                    .SetPlacementID("MainReward")
                    .Show(tag);
            }
            else
            {
                m_AdNotRewardCount += 1;
                // From the 15th consecutive miss on, every call shows the warning text until an ad
                // is ready.
                if (m_AdNotRewardCount >= 15)
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("NoAdsWarning"));
                }
                else
                {
                    TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get("NoAds"));
                }
                
            }
        }

        public static string[] dicimalToFraction(float inNum)
        {
            // The invariant culture keeps the separator as '.' in any locale. A whole number has
            // no fractional part and returns as n over 1.
            string[] arr = inNum.ToString(CultureInfo.InvariantCulture).Split('.');
            if (arr.Length < 2)
            {
                return new string[] { arr[0], "1" };
            }
            // For 0.75, len is 2, divider is 100 and the numerator rounds to 75.
            int len = arr[1].Length;
            int divider = System.Convert.ToInt32(System.Math.Pow(10, len));
            int numberator = System.Convert.ToInt32(inNum * divider);

            int tempDivider = System.Math.Abs(numberator);
            int tempNum = divider;
            // Repeated subtraction finds the greatest common divisor, of the numerator's size so that
            // a negative value ends too. For 75 and 100 it ends at 25, giving 3/4.
            while (tempDivider != tempNum)
            {
                if (tempDivider > tempNum)
                {
                    tempDivider -= tempNum;
                }
                else
                {
                    tempNum -= tempDivider;
                }
            }

            // The sign stays on the numerator. For -0.5, -5/10 reduces by 5 to "-1" and "2".
            numberator /= tempDivider;
            divider /= tempDivider;
            return new string[] { numberator.ToString(), divider.ToString() };

        }
    }
}
