/*
 * Adds a Scroller component to the given container when StartScroll is called and reports its
 * horizontal position through OnScrollChanged. StartScroll must run before SwitchInertiaActivity,
 * which uses the stored Scroller. Each StartScroll call adds another component.
 */
using Velterel.View.Components;
using UnityEngine;

namespace Velterel.View.MainMenuManagers
{
    public class ScrollerManager
    {
        public System.Action<float> OnScrollChanged = position => { };

        private Transform _transformLettersContainer;
        private Scroller _scroller;

        public ScrollerManager(Transform transformLettersContainer)
        {
            _transformLettersContainer = transformLettersContainer;
        }

        public void StartScroll()
        {
            _scroller = _transformLettersContainer.gameObject.AddComponent<Scroller>();
            _scroller.OnValueChanged = ScrollerValueChangedHandler;
        }

        public void SwitchInertiaActivity(bool active)
        {
            _scroller.Inertia = active;
        }

        private void ScrollerValueChangedHandler(Vector2 position)
        {
            // The event's vector argument is ignored; the value reported is the scroller's current
            // Position.x.
            OnScrollChanged(_scroller.Position.x);
        }
    }
}
