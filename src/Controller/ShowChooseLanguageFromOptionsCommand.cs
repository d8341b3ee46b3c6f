/*
 * Runs the language confirmation flow started from the options menu. Execute retains the command
 * so it outlives its own call, subscribes to the confirmation event, and then opens the language
 * screen flagged as coming from options. When a language is confirmed, the handler applies it,
 * stores it in the options and saves them. Finish then unsubscribes, releases the command and asks
 * for the options screen again.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class ShowChooseLanguageFromOptionsCommand : EventCommand
    {
        [Inject]
        public IOptionsModel OptionsModel { get; set; }

        public override void Execute()
        {
            Retain();
            AddContextListeners();

			dispatcher.Dispatch(ScreensEvent.MustOpenConfirmLanguage, new ScreensEventPayloads.OpenConfirmLanguage(true));
        }

        private void AddContextListeners()
        {
            dispatcher.AddListener(ConfirmLanguageEvent.Confirmed, ConfirmLanguageConfirmedHandler);
        }

        private void Finish()
        {
            RemoveContextListeners();
            Release();

            dispatcher.Dispatch(ScreensEvent.WantOpenOptions);
        }

        private void RemoveContextListeners()
        {
            dispatcher.RemoveListener(ConfirmLanguageEvent.Confirmed, ConfirmLanguageConfirmedHandler);
        }

        private void ConfirmLanguageConfirmedHandler(IEvent payload)
        {
			var language = (LocalizationLanguage) (int) payload.data;
            LocalizationModel.SetCurrentLanguage(language);
            OptionsModel.GetOptionsInstance().LocalizationLanguage = language;
            OptionsModel.Save();
            Finish();
        }
    }
}
