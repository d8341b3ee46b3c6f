/*
 * Handles leaving an area by dispatching MustOpenMainMenu with no payload.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;

namespace Velterel.Controller
{
    public class QuitAreaCommand : EventCommand
    {
        [Inject]
        public IUsersModel UsersModel { get; set; }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreensEvent.MustOpenMainMenu);
        }
    }
}
