/*
 * Connects MemoTestView to the application context. Shared minigame registration goes through
 * BaseMiniGameMediatorLogic, and the view's piece-click and save-user-data events are
 * re-dispatched on the context dispatcher with their payload unchanged.
 */
using strange.extensions.mediation.impl;
using Velterel.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Velterel.View
{
    public class MemoTestMediator : EventMediator
    {
        [Inject]
        public MemoTestView View { get; set; }
        
        private BaseMiniGameMediatorLogic _mediatorLogic = new BaseMiniGameMediatorLogic();
        
        public override void OnRegister()
        {
            _mediatorLogic.Init(View,dispatcher);
            _mediatorLogic.HandleOnRegister();
            
            View.dispatcher.AddListener(MemoTestEvent.PieceClicked, OnPieceClicked);
            View.dispatcher.AddListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
        }
        
        
        /// <summary>
        /// Shared removal always runs; the two listeners are removed only when both View and its
        /// dispatcher are non-null.
        /// </summary>
        private void OnDestroy()
        {
            _mediatorLogic.HandleOnRemove();
            if (View != null && View.dispatcher != null)
            {
                View.dispatcher.RemoveListener(MemoTestEvent.PieceClicked, OnPieceClicked);
                View.dispatcher.RemoveListener(AreaMenuEvents.SaveUserData, OnSaveUserData);
            }
        }

        private void OnPieceClicked(IEvent payload)
        {
            dispatcher.Dispatch(MemoTestEvent.PieceClicked, payload.data);
        }

        private void OnSaveUserData(IEvent payload)
        {
            dispatcher.Dispatch(AreaMenuEvents.SaveUserData, payload.data);
        }
    }
}
