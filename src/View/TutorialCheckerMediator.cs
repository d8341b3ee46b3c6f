/*
 * Forwards TutorialStepChanged events from the strange dispatcher to the injected view's
 * OnTutorialStepChanged; the listener is added on register and removed in OnDestroy so a destroyed
 * mediator no longer receives events.
 */
using UnityEngine;
using Velterel.Model;
using Velterel.Constants;
using Velterel.Service;

namespace Velterel.View
{ 
	public class TutorialCheckerMediator : strange.extensions.mediation.impl.EventMediator
	{
		[Inject] public TutorialCheckerView View { get; set; }

		public override void OnRegister()
		{
            dispatcher.AddListener(StepsTutorialEvent.TutorialStepChanged, TutorialStepChangedHandler);
        }
        
        void OnDestroy()
        {
            dispatcher.RemoveListener(StepsTutorialEvent.TutorialStepChanged, TutorialStepChangedHandler);
        }

        void TutorialStepChangedHandler(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            View.OnTutorialStepChanged();
        }
	}
}
