/*
 * Connects the trivia view to the application. Shared mini-game wiring is handed to a
 * BaseMiniGameMediatorLogic instance, and four trivia-specific view events are relayed to the
 * context dispatcher under the same keys, with the clicked animal passed along as data.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
	public class TriviaMediator : EventMediator
	{
		public TriviaMediator()
		{
		}

		[Inject]
		public TriviaView View {get; set;}

		private BaseMiniGameMediatorLogic _mediatorLogic = new BaseMiniGameMediatorLogic();

	    public override void OnRegister()
	    {
			// Init gives the helper the view and the dispatcher before its registration step runs.
			_mediatorLogic.Init(View, dispatcher);
			_mediatorLogic.HandleOnRegister();
	        View.dispatcher.AddListener(TriviaEvent.AnimalClicked, OnAnimalClicked);
			View.dispatcher.AddListener(TriviaEvent.AfterAnimalSelection, AfterAnimalSelectionHandler);
			View.dispatcher.AddListener(TriviaEvent.NewDifficultyLevelShown, NewDifficultyLevelShown);
			View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, SaveUserData);
	    }


		private void OnDestroy()
		{
			_mediatorLogic.HandleOnRemove();
		}

		private void OnAnimalClicked(IEvent payload )
		{
			dispatcher.Dispatch(TriviaEvent.AnimalClicked, payload.data);
		}

		private void AfterAnimalSelectionHandler()
		{
			dispatcher.Dispatch(TriviaEvent.AfterAnimalSelection);
		}

		private void NewDifficultyLevelShown()
		{
			dispatcher.Dispatch(TriviaEvent.NewDifficultyLevelShown);
		}

		private void SaveUserData()
		{
			dispatcher.Dispatch(AreaMenuEvents.SaveUserData);
		}
	}
}
