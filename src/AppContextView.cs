using strange.extensions.context.impl;
using UnityEngine;

namespace Velterel
{
    public class AppContextView : ContextView
    {
        [SerializeField]
        private Transform _transformRoot;

        public Transform Root
        {
            get
            {
                return _transformRoot;
            }
        }

        private void Start()
        {
            context = new AppContext(this);
        }
    }
}
