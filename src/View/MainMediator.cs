/*
 * Joins MainView to the application's event dispatcher. Once OnRegister has run, the view's
 * Started and MinutePassed events are sent again on the shared dispatcher, and each ScreensEvent
 * request becomes a MainView call. That call names the UI prefab path, the game prefab path when
 * there is one, and the event payload. Most handlers pick one transition style: a plain screen
 * change, a forced between-screen transition, an overlay, or a rebuild of the area from
 * environment state.
 */
using Velterel.Controller;
using static Velterel.Controller.ScreensEventPayloads;
using strange.extensions.mediation.impl;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Constants;
using Velterel.Service;
using Velterel.Model;
namespace Velterel.View
{
    public class MainMediator : EventMediator
    {
        [Inject]
        public MainView View { get; set; }

        [Inject]
        public IEnvironmentManager EnvironmentManager { get; set; }

        /// <summary>
        /// Listeners take effect only after registration, so events sent before OnRegister runs
        /// reach no handler here.
        /// </summary>
        public override void OnRegister()
        {
            View.dispatcher.AddListener(MainViewEvent.Started, ViewStartedHandler);
            View.dispatcher.AddListener(MainViewEvent.MinutePassed, ViewMinutePassedHandler);

            dispatcher.AddListener(ScreensEvent.MustOpenTutorial, MustOpenTutorialHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenGameCover, MustOpenGameCoverHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenConfirmLanguage, MustOpenConfirmLanguageHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenChooseUser, MustOpenChooseUserHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenMainMenu, MustOpenMainMenuHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenOptions, MustOpenOptionsHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenCollectibles, MustOpenCollectiblesHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenMiniGame, MustOpenMiniGameHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenArea, MustOpenAreaHandler);
            dispatcher.AddListener(ScreensEvent.MustCloseChallenge, MustCloseChallengeHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenChallenge, MustOpenChallengeHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenChallengeCollectibleScreen, MustOpenChallengeCollectibleScreenHandler);
            dispatcher.AddListener(ScreensEvent.MustOpenLockedOverlay, MustOpenLockedOverlayHandler);
            dispatcher.AddListener(ScreensEvent.MustCloseLockedOverlay, MustCLoseLockedOverlayHandler);
            dispatcher.AddListener(ScreensEvent.SetNewView, SetNewView);
        }

        private void OnDestroy()
        {
        }

        #region View
        /// <summary>
        /// The view's own dispatcher is local to MainView, so the event is dispatched again on the
        /// mediator's dispatcher where other listeners can receive it.
        /// </summary>
        private void ViewStartedHandler()
        {
            dispatcher.Dispatch(MainViewEvent.Started);
        }

        private void ViewMinutePassedHandler()
        {
            dispatcher.Dispatch(MainViewEvent.MinutePassed);
        }

        private void MustOpenGameCoverHandler()
        {
            View.ChangeScreen(UIPrefabPathes.GameCoverScreen, null);
        }

        private void MustOpenConfirmLanguageHandler(IEvent payload)
        {
            View.ChangeScreen(UIPrefabPathes.ConfirmLanguageScreen, payload.data);
        }

        private void MustOpenChooseUserHandler(IEvent payload)
        {
            View.ChangeScreen(UIPrefabPathes.ChooseUserScreen, payload.data);
        }

        /// <summary>
        /// Takes no payload, so the tutorial screens start with null parameters.
        /// </summary>
        private void MustOpenTutorialHandler()
        {
            View.ChangeScreen(UIPrefabPathes.Tutorial, GamePrefabPathes.Tutorial, null);
        }

        /// <summary>
        /// The payload must be a MainMenuPayloads; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void MustOpenMainMenuHandler(IEvent payload)
        {
            View.ShowMainMenu(UIPrefabPathes.MainMenuUI, GamePrefabPathes.MainMenuManager, (MainMenuPayloads)payload.data);
        }

        private void MustOpenOptionsHandler(IEvent payload)
        {
            View.ChangeScreen(UIPrefabPathes.OptionsUI, payload.data);
        }

        /// <summary>
        /// Overlays are destroyed and the current views reactivated first, so the collectibles
        /// change starts from a single screen pair with no leftover overlays.
        /// </summary>
        private void MustOpenCollectiblesHandler(IEvent payload)
        {
            View.ClearAllOverlayingScreen();
            View.ChangeScreen(UIPrefabPathes.CollectiblesUI, GamePrefabPathes.Collectibles, (OpenCollectiblesScreen)payload.data);
        }

        /// <summary>
        /// UI and game prefabs are both looked up from the same MiniGame value. The between-screen
        /// transition is always used here, even when ChangeScreen would have faded.
        /// </summary>
        private void MustOpenMiniGameHandler(IEvent payload)
        {
            OpenMiniGame openMiniGameEvents = (OpenMiniGame)payload.data;
            MiniGame currentMiniGame = openMiniGameEvents.MiniGame;
            View.ChangeScreenByBetweenScreen(UIPrefabPathes.MiniGames.GetFor(currentMiniGame), GamePrefabPathes.MiniGames.GetFor(currentMiniGame), openMiniGameEvents);
        }

        /// <summary>
        /// The payload is ignored; MainView.OnAreaEntered rebuilds the area from the environment's
        /// current area, last animal index and fair flag.
        /// </summary>
        private void MustOpenAreaHandler(IEvent payload)
        {
            View.OnAreaEntered();          
        }

        /// <summary>
        /// The area id in the payload picks both fair menu prefabs, and the whole payload is passed
        /// on so the fair menu UI can read it in StartWith.
        /// </summary>
        private void MustOpenFairMenuHandler(IEvent payload)
        {
            OpenFairMenu fairPayload = (OpenFairMenu)payload.data;
            Area id = fairPayload.AreaID;
            View.ChangeScreen(UIPrefabPathes.FairMenus.GetFor(id), GamePrefabPathes.FairMenus.GetFor(id), fairPayload);
        }

        /// <summary>
        /// Closing a challenge goes through the same full area rebuild as opening an area.
        /// </summary>
        private void MustCloseChallengeHandler(IEvent payload)
        {
            MustOpenAreaHandler(payload);
        }

        private void MustOpenChallengeHandler(IEvent payload)
        {
            View.ChangeScreen(UIPrefabPathes.MiniGames.BaseChallengeUI, GamePrefabPathes.MiniGames.ChallengeBase, payload.data);
        }

        private void MustOpenChallengeMenu(IEvent payload)
        {
        }

        /// <summary>
        /// Removes the topmost overlay from each overlay list.
        /// </summary>
        private void MustCloseChallengeMenu(IEvent payload)
        {
            View.ClearLastOverlayingScreen();
        }

        /// <summary>
        /// The overlay is added without hiding the current screen, and only the current UI is then
        /// deactivated, so the non-UI view stays visible under the collectible overlay.
        /// </summary>
        private void MustOpenChallengeCollectibleScreenHandler(IEvent payload)
        {
            View.OverlayScreen(UIPrefabPathes.MiniGames.ChallengeCollectible, GamePrefabPathes.MiniGames.ChallengeCollectible, payload.data, false);
            View.SetCurrentUiVisibility(false);
        }

        /// <summary>
        /// The topmost overlay is removed before the new one is added, so repeated requests replace
        /// the top entry rather than stacking locked overlays.
        /// </summary>
        private void MustOpenLockedOverlayHandler(IEvent payload)
        {
            View.ClearLastOverlayingScreen();
            View.OverlayScreen(UIPrefabPathes.LockedOverlay, GamePrefabPathes.LockedOverlay, payload.data, false);
        }

        /// <summary>
        /// Removes whatever overlay is on top, not necessarily a locked overlay.
        /// </summary>
        private void MustCLoseLockedOverlayHandler(IEvent payload)
        {
            View.ClearLastOverlayingScreen();
        }

        private void SetNewView(IEvent payload)
        {
            Debug.Log("SetNewView - " + payload.data);
            // The payload must be a PrevAreaData; MainView closes the current view and makes the
            // previous area view current.
            View.OnPrevAreaActive((PrevAreaData)payload.data);
        }
        #endregion
    }
}
