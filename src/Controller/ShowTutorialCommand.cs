/*
 * Requests the tutorial screen by dispatching MustOpenTutorial without any data.
 */
using strange.extensions.command.impl;

namespace Velterel.Controller
{
    public class ShowTutorialCommand : EventCommand
    {
        public override void Execute()
        {
            dispatcher.Dispatch(ScreensEvent.MustOpenTutorial);
        }
    }
}
