/*
 * Opens the options screen, passing the injected model's current options object inside an
 * OpenOptions payload.
 */
using strange.extensions.command.impl;
using Velterel.Model;

namespace Velterel.Controller
{
    public class ShowOptionsCommand : EventCommand
    {
        [Inject]
        public IOptionsModel OptionsModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreensEvent.MustOpenOptions,
                            new ScreensEventPayloads.OpenOptions(OptionsModel.GetOptionsInstance()));
        }
    }
}
