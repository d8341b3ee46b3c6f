/*
 * Decides at start-up which promotional popup, if any, to show on this launch. Init runs one check
 * that does nothing on the first launch and otherwise tests these cases in priority order: the
 * first offer day, the second offer day, the cross-app launch interval, and the launch count for
 * the upgrade offer. Only the first case that matches is considered. The offer-day cases are
 * skipped when a pack has already been bought, and they set Config.IS_OFFER_DAY.
 */
using Velterel.Constants;
using Velterel.Model;
using Velterel.View;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Velterel.Service
{
    public class PopupNotificationsService : IPopupNotificationsService
    {
        #region members
        [Inject]
        public ILocalNotificationsModel LocalNotificationsModelObject { get; set; }

        [Inject]
        public IPurchasesService PurchasesService { get; set; }
        #endregion

        #region GoQuickyEnryPoint

        public void Init()
        {
            CheckForShowingPopups();
        }
        #endregion

        #region Utils

        private void CheckForShowingPopups()
        {
            // DayOfYear is 1 to 366 from the local clock, so a stored fire day matches again on
            // the same date the following year.
            int dayOfYear = DateTime.Now.DayOfYear;

            ProfilerUtils.Log("CheckForShowingPopups");
            ProfilerUtils.Log("dayOfYear - " + dayOfYear);
            ProfilerUtils.Log("FirstOfferFireDay - " + LocalNotificationsModelObject.FirstOfferFireDay);
            ProfilerUtils.Log("SecondOfferFireDay - " + LocalNotificationsModelObject.SecondOfferFireDay);

            // No popup of any kind is shown on the very first launch.
            if (Config.LAUNCH_NUMBER == 1)
            {
                ProfilerUtils.Log("LAUNCH_NUMBER - 1. Return");
                return;
            }

            // An offer-day match takes the branch even when a pack was bought; the later
            // launch-count checks are then not tried on that day.
            if (dayOfYear == LocalNotificationsModelObject.FirstOfferFireDay)
            {
                if (PurchasesModel.WasPackBought() == false)
                {
                    Config.IS_OFFER_DAY = true;
                    ProfilerUtils.Log("Config.IS_OFFER_DAY = true");

                    var details = new Dictionary<string, string>();
                    details["type"] = Config.IS_OFFER_DAY ? "UpgradeOffering" : "UpgradeOffer";
                    PopupSystem.Instance.Show(PopupType.OfferNotification, details, null, true, true);
                }
            }
            else if (dayOfYear == LocalNotificationsModelObject.SecondOfferFireDay)
            {
                if (PurchasesModel.WasPackBought() == false)
                {
                    Config.IS_OFFER_DAY = true;
                    ProfilerUtils.Log("Config.IS_OFFER_DAY = true");

                    var details = new Dictionary<string, string>();
                    // The second offer day shows a different offer type from the first.
                    details["type"] = "SuperUpgradeOffering";
                    PopupSystem.Instance.Show(PopupType.OfferNotification, details, null, true, true);
                }
            }

            else if (LocalNotificationsModelObject.AppEnteredTimes % LocalNotificationsModelObject.GetRequiredLaunchesNumber("CrossAppOffering") == 0)
            {
                // Shown whenever the entry count is a multiple of the configured interval; with an
                // interval of 5, entries 5, 10 and 15 show it. The popup gets both numbers as
                // data.
                Dictionary<string, int> dict = new Dictionary<string, int>();
                dict["AppEnteredTimes"] = LocalNotificationsModelObject.AppEnteredTimes;
                dict["CrossOfferShowConfig"] = LocalNotificationsModelObject.GetRequiredLaunchesNumber("CrossAppOffering");
                PopupSystem.Instance.Show(PopupType.CrossAppOffer, dict, null, true, true);
            }
            else if (LocalNotificationsModelObject.AppEnteredTimes == LocalNotificationsModelObject.GetRequiredLaunchesNumber("UpgradeOffer"))
            {
                // Shown only on the launch whose count equals the configured number; with 3 it
                // appears on the third entry alone. It does not appear if the cross-app interval
                // also divides that count, because the earlier branch wins.
                if (PurchasesModel.WasPackBought() == false)
                {
                    var details = new Dictionary<string, string>();
                    details["type"] = "UpgradeOffer";
                    details["offerNotification"] = string.Empty;
                    PopupSystem.Instance.Show(PopupType.OfferNotification, details, null, true, true);
                }
            }
        }

        #endregion
    }
}
