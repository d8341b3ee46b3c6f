/*
 * When executed, it only writes a profiler log entry; it dispatches nothing and opens no screen.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Controller
{
    public class ShowChallengeIntroCommand : EventCommand
    {
        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            ProfilerUtils.Log("ShowChallengeIntroCommand", 0, 100);
        }
    }
}
