/*
 * Runs on exit. It shows a rate-us popup when the app is unrated, it was not shown today, at least
 * one day has passed since install and the launch count meets the threshold for "RateUs".
 * Otherwise it quits at once. Declining the popup also quits.
 */
using UnityEngine;
using System;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class ShowRateUsOrExitCommand : EventCommand
    {
        [Inject]
    	public ILocalNotificationsModel LocalNotificationsModelObj { get; set; }
    	
        public override void Execute()
    	{
            ProfilerUtils.Log("ShowRateUsOrExitCommand", 0);

            int currentDate = DateTime.Now.DayOfYear;

            // Day count is the difference in day-of-year values. For example, an install on day 40
            // and a current day of 41 gives 1, which passes the check below.
            int days = currentDate - LocalNotificationsModelObj.InstallDate;

            if(!LocalNotificationsModelObj.AppWasRated)
            {
                // The last-shown day limits the popup to at most once per day-of-year.
                if((DateTime.Now.DayOfYear != LocalNotificationsModelObj.LastRateUsShownDay) &&
                   days >= 1 &&
                   LocalNotificationsModelObj.AppEnteredTimes >= LocalNotificationsModelObj.GetRequiredLaunchesNumber("RateUs"))
                {
                    LocalNotificationsModelObj.LastRateUsShownDay = DateTime.Now.DayOfYear;
                    LocalNotificationsModelObj.Save();

                    // Today is recorded and saved before showing, so another back press on the
                    // same day skips the popup and quits. A true response leaves the app running.
                    PopupSystem.Instance.Show(PopupType.RateUs, null, (object data) => {
                            bool response = (bool)data;
                            if(!response)
                            {
                                QuitApp();
                            }
                        }
                    );
                }
                else
                {
                    QuitApp();
                }
            }
            else
            {
                QuitApp();
            }
        }

        /// <summary>
        /// Logs before quitting so the quit shows up in the profiler log.
        /// </summary>
        private void QuitApp()
        {
            ProfilerUtils.Log("Application.Quit", 0);
            Application.Quit();
        }
    }
}
