/*
 * Receives an injected event, but its Execute body is empty, so running it has no effect.
 */
using Velterel.Model;
using Velterel.View;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.Controller
{
    public class ShowFairMenuCommand : EventCommand
    {
        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
        }
    }
}
