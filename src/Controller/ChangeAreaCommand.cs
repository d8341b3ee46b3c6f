/*
 * Reads the target area ID from a ChangeArea payload and makes it the environment manager's
 * current area. The event data must be that payload type, or the cast throws.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;

namespace Velterel.Controller
{
    public class ChangeAreaCommand : EventCommand
    {
        [Inject]
        public IEvent Event { get; set; }

        [Inject]
        public IEnvironmentManager EnvironmentManager { get; set; }

        public override void Execute()
        {
            ScreensEventPayloads.ChangeArea payload = (ScreensEventPayloads.ChangeArea)Event.data;
            EnvironmentManager.SetCurrentArea(payload.AreaID);
        }
    }
}
