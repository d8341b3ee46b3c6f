/*
 * Strange mediator that gives its injected UI view and dispatcher to a BaseMiniGameUIMediatorLogic
 * when it registers. It removes the logic's listeners when Unity destroys the object.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.EventSystems;


namespace Velterel.View
{
    public class BaseMiniGameUIMediator : EventMediator
    {
        [Inject]
        public BaseMiniGameUIView View { get; set; }

        private BaseMiniGameUIMediatorLogic _mediatorLogic = new BaseMiniGameUIMediatorLogic();

        public override void OnRegister()
        {
            // Init has to come first, because HandleOnRegister reads the stored view.
            _mediatorLogic.Init(View, dispatcher);
            _mediatorLogic.HandleOnRegister();
        }

        private void OnDestroy()
        {
            _mediatorLogic.HandleOnRemove();
        }
    }
}
