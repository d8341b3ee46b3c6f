/*
 * Casts the incoming event data to an OpenArea payload and redispatches it unchanged as
 * MustOpenArea; data of any other type makes the cast throw.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Controller
{
    public class ShowAreaCommand : EventCommand
    {

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            var payload = (ScreensEventPayloads.OpenArea)Event.data;
            dispatcher.Dispatch(ScreensEvent.MustOpenArea, payload);
        }
    }
}
