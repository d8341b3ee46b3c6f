/*
 * Relays three events from the main menu view's dispatcher to the mediator's own dispatcher,
 * passing the payload data on unchanged: open an area, save user data and close the game.
 * Listeners are added in OnRegister and removed in OnDestroy.
 */
using Velterel.Controller;
using Velterel.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

public class MainMenuManagerMediator : EventMediator
{
	[Inject]
	public MainMenuManager View { get; set; }

	#region Listners

	public override void OnRegister()
	{
		View.dispatcher.AddListener(ScreensEvent.WantOpenArea, OnWantOpenArea);
		View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
		View.dispatcher.AddListener(ScreensEvent.WantCloseGame, OnWantCloseGame);
	}

	/// <summary>
	/// Unity calls this when the mediator is destroyed; it removes the same three listeners that
	/// OnRegister added.
	/// </summary>
	private void OnDestroy()
	{
		View.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, OnWantOpenArea);
		View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
		View.dispatcher.RemoveListener(ScreensEvent.WantCloseGame, OnWantCloseGame);
	}

	private void OnWantOpenArea( IEvent payload )
	{
		dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
	}

	private void OnSaveUserData( IEvent payload )
	{
		dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
	}

	private void OnWantCloseGame( IEvent payload )
	{
		dispatcher.Dispatch(ScreensEvent.WantCloseGame, payload.data);
	}

	#endregion

}
