/*
 * Re-dispatches the incoming event's data unchanged as MustHideChallenge, so listeners of that
 * event receive the original payload.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;

namespace Velterel.Controller
{
    public class HideChallegeCommand : EventCommand
    {
        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ChallengeEvent.MustHideChallenge, Event.data);
        }
    }
}
