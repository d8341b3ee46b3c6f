/*
 * Abstract base for strange views whose start, close, hide, show and back-button hooks are empty
 * virtuals that subclasses override as needed.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
    public abstract class BaseView : EventView
    {
        protected BaseView(){}

        public virtual void StartWith(BaseViewUI viewUI, object parameters){}
        public virtual void CloseView(object parameters) {}
        public virtual void HandleAndroidBackButtonPressed() {}
        public virtual void HideView() {}
        public virtual void ShowView() {}
    }
}
