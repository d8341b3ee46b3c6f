/*
 * Abstract base for UI views with empty start, close and back-button hooks. Destroying one removes
 * its whole game object after the given delay.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Velterel.View
{
    public abstract class BaseViewUI : EventView
    {
        protected BaseViewUI(){}

        public virtual void StartWith(object parameters){}

        public virtual void DestroyView(float delay)
        {
            Destroy(gameObject,delay);
        }

        public virtual void Close(object parameters){}
        public virtual void HandleAndroidBackButtonPressed() {}
    }
}
