using System;
using DG.Tweening;

namespace Velterel.Utils
{
    public static class CallbackUtil
    {
        public static void CallIfNotNull(this Action callback)
        {
            if (callback != null)
            {
                callback();
            }
        }

        public static void CallIfNotNull<T>(this Action<T> callback, T value)
        {
            if (callback != null)
            {
                callback(value);
            }
        }

        /// <summary>
        /// Calls the callback when the sequence reaches its end.
        /// </summary>
        public static void AddCallbackIfNotNull(this Sequence sequence, Action callback)
        {
            if (callback != null)
            {
                sequence.AppendCallback(() => callback());
            }
        }
    }
}
