using Velterel.Controller;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Velterel.View
{
    public class BaseAreaMediatorLogic
    {
        private BaseAreaView _view;
        private IEventDispatcher _dispatcher;

        public void Init(BaseAreaView view, IEventDispatcher dispatcher)
        {
            _view = view;
            _dispatcher = dispatcher;
        }

        public void HandleOnRegister()
        {
            _view.dispatcher.AddListener(ScreensEvent.NewViewCreated, ViewNewViewCreatedHandler);
            _view.dispatcher.AddListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaHandler);
            _view.dispatcher.AddListener(ScreensEvent.MustOpenLockedOverlay, ViewMustOpenLockedOverlayHandler);
            _view.dispatcher.AddListener(ScreensEvent.MustCloseLockedOverlay, ViewMustCloseLockedOverlayHandler);
            _view.dispatcher.AddListener(ChallengeEvent.AnimalViewed, ViewAnimalViewedHandler);
        }

        public void HandleOnRemove()
        {
            if (_view != null)
            {
                _view.dispatcher.RemoveListener(ScreensEvent.NewViewCreated, ViewNewViewCreatedHandler);
                _view.dispatcher.RemoveListener(ScreensEvent.WantOpenArea, ViewWantOpenAreaHandler);
                _view.dispatcher.RemoveListener(ScreensEvent.MustOpenLockedOverlay, ViewMustOpenLockedOverlayHandler);
                _view.dispatcher.RemoveListener(ScreensEvent.MustCloseLockedOverlay, ViewMustCloseLockedOverlayHandler);
                _view.dispatcher.RemoveListener(ChallengeEvent.AnimalViewed, ViewAnimalViewedHandler);
            }
        }

        private void ViewNewViewCreatedHandler(IEvent payload)
        {
            _dispatcher.Dispatch(ScreensEvent.NewViewCreated, payload.data);
        }

        private void ViewWantOpenAreaHandler(IEvent payload)
        {
            _dispatcher.Dispatch(ScreensEvent.WantOpenArea, payload.data);
        }

        private void ViewMustOpenLockedOverlayHandler(IEvent payload)
        {
            _dispatcher.Dispatch(ScreensEvent.MustOpenLockedOverlay, payload.data);
        }

        private void ViewMustCloseLockedOverlayHandler(IEvent payload)
        {
            _dispatcher.Dispatch(ScreensEvent.MustCloseLockedOverlay);
        }

        private void ViewAnimalViewedHandler(IEvent payload)
        {
            _dispatcher.Dispatch(ChallengeEvent.AnimalViewed, payload.data);
        }
    }
}
