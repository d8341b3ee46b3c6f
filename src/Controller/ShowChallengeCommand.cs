/*
 * Forwards the incoming event data to MustOpenChallenge listeners as it is, whatever its type.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Controller
{
    public class ShowChallengeCommand : EventCommand
    {
        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreensEvent.MustOpenChallenge, Event.data);
        }
    }
}
