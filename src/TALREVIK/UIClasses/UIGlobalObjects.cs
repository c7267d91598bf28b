using System;
using System.Configuration;
using System.Diagnostics;
using BelbeRio.Base;
using TALREVIK.ViewModel;

namespace TALREVIK.UIClasses
{
    public static class UIGlobalObjects
    {
        public static cNotificationManager oNotificationManager = new cNotificationManager();

        /// <summary>
        /// Opens the purchase page in the browser (sUrl, or the App.config setting BuyNowUrl when it
        /// is empty) with the plan, the discount and the tag of the nag the user came from.
        /// </summary>
        public static void OpenBuyNowUrl(string sUrl, eDiscount oDiscount, eUtmContentType oUtmContentType, AppPurchasePlan oPurchasePlan)
        {
            try
            {
                string sBuyNowUrl = string.IsNullOrEmpty(sUrl) ? ConfigurationManager.AppSettings["BuyNowUrl"] : sUrl;
                Process.Start(string.Format("{0}?plan={1}&discount={2}&utm_content={3}&tag={4}", sBuyNowUrl, oPurchasePlan, (int)oDiscount, oUtmContentType, EnumHelper.TitleOf(GlobalObjects.oAppNagTracking)));
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("UIGlobalObjects.OpenBuyNowUrl", ex);
            }
        }
    }
}
