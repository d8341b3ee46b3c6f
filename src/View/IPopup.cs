using System;
using UnityEngine;

namespace Velterel.View
{
    public interface IPopup
    {
        void Show(PopupType type, Transform gamePopupsRoot, Action<PopupType, object> OnFinish, object extraData);
    }
}
