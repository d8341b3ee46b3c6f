/*
 * Connects one mini-game view's own dispatcher to the shared dispatcher. Started, Finished and
 * WantOpenArea from the view are re-dispatched globally with their data. MustShowOutro and
 * BuySuccess from the shared side are turned into calls on the view. Init must run before
 * HandleOnRegister. HandleOnRemove detaches the same handlers and skips a side whose reference is
 * null.
 */
using Velterel.Controller;
using Velterel.Service;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.View
{
    public class BaseMiniGameMediatorLogic
    {
        private BaseMiniGameView _view;
        private IEventDispatcher _dispatcher;

        public void Init(BaseMiniGameView view, IEventDispatcher dispatcher)
        {
            _view = view;
            _dispatcher = dispatcher;
        }

        public void HandleOnRegister()
        {
            _view.dispatcher.AddListener(MiniGameEvent.Started, ViewStartedHandler);
            _view.dispatcher.AddListener(MiniGameEvent.Finished, ViewFinishedHandler);
            _view.dispatcher.AddListener(ScreensEvent.WantOpenArea, WantOpenArea);

            _dispatcher.AddListener(MiniGameEvent.MustShowOutro, MustShowOutroHandler);
            _dispatcher.AddListener(PurchasesServiceEvent.BuySuccess, BuySuccessHandler);
        }

        public void HandleOnRemove()
        {
            if (_view != null)
            {
                _view.dispatcher.RemoveListener(MiniGameEvent.Started, ViewStartedHandler);
                _view.dispatcher.RemoveListener(MiniGameEvent.Finished, ViewFinishedHandler);
                _view.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, WantOpenArea);
            }

            if (_dispatcher != null)
            {
                _dispatcher.RemoveListener(MiniGameEvent.MustShowOutro, MustShowOutroHandler);
                _dispatcher.RemoveListener(PurchasesServiceEvent.BuySuccess, BuySuccessHandler);
            }
        }

        /// <summary>
        /// Only payload.data is passed on, so global listeners get the same data object the view
        /// sent.
        /// </summary>
        private void ViewStartedHandler(IEvent payload)
        {
            _dispatcher.Dispatch(MiniGameEvent.Started, payload.data);
        }

        private void ViewFinishedHandler(IEvent payload)
        {
            _dispatcher.Dispatch(MiniGameEvent.Finished, payload.data);
        }

        private void MustShowOutroHandler(IEvent payload)
        {
            // The data must be a MiniGameEventPayloads.MustShowOutro, or the cast throws. The view
            // must implement IMiniGame, as BaseMiniGameView does. Only Progress reaches the view.
            var data = (MiniGameEventPayloads.MustShowOutro)payload.data;
            ((IMiniGame)_view).ShowOutro(data.Progress);
        }

        private void WantOpenArea(IEvent payload)
        {
            _dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
        }

        private void BuySuccessHandler(IEvent payload)
        {
            // The purchase data goes to the view unchanged; BaseMiniGameView uses this call to
            // decide again whether to show the lock overlay.
            _view.OnBuySuccess(payload.data);
        }
    }
}
