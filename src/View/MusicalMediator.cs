/*
 * Connects MusicalView to the application context. Shared minigame registration is delegated to
 * BaseMiniGameMediatorLogic, and the view's save-user-data event is re-dispatched on the context
 * dispatcher with the same payload.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Velterel.View
{
    public class MusicalMediator : EventMediator
    {
        private BaseMiniGameMediatorLogic _mediatorLogic = new BaseMiniGameMediatorLogic();
        
        [Inject]
        public MusicalView View { get; set; }
        
        public override void OnRegister()
        {
            _mediatorLogic.Init(View,dispatcher);
            _mediatorLogic.HandleOnRegister();
            View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
        }
        
        /// <summary>
        /// Shared removal always runs; the listener is removed only while View is non-null.
        /// </summary>
        private void OnDestroy()
        {
            _mediatorLogic.HandleOnRemove();
            if (View != null)
            {
                View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
            }
        }

        
        private void OnSaveUserData(IEvent payload)
        {
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
        }
        
    }
}
