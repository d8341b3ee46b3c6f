using System;
using System.Collections;
using Velterel.Constants;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Velterel.Service
{
    public class InternetConnection : IInternetConnection
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public void CheckInternetConnection(Action onConnectionFound, Action onConnectionNotFound)
        {
            ContextView.GetComponent<ContextView>().StartCoroutine(CheckConnection(onConnectionFound, onConnectionNotFound));
        }

        private IEnumerator CheckConnection(Action onConnectionFound, Action onConnectionNotFound)
        {
            ConnectionResultEnum connectionResult = ConnectionResultEnum.Pending;

            for (int i = 0; i < Config.InternetCheckLinks.Length && connectionResult == ConnectionResultEnum.Pending; i++)
            {
                string link = Config.InternetCheckLinks[i];
                WWW www = new WWW(link);
                yield return www;

                if (www.error != null)
                {
                    ProfilerUtils.Log("Unable to connect to " + link, 0, ProfilerUtils.ProfilingGroupes.InternetConnection);
                }
                else
                {
                    connectionResult = ConnectionResultEnum.HasInternet;
                }
            }

            if (connectionResult == ConnectionResultEnum.HasInternet)
            {
                onConnectionFound();
            }
            else
            {
                ProfilerUtils.Log("NO INTERNET CONNECTION", 0, ProfilerUtils.ProfilingGroupes.InternetConnection);
                onConnectionNotFound();
            }
        }
    }
}
