using System.Collections.Generic;
using UnityEngine;

namespace Velterel.Utils
{
    public static class TouchUtil
    {
        public enum SwipeDirection
        {
            Left,
            Right
        }

        private static Vector2 _lastTouchPosition;

        public static bool IsTouchBegin
        {
            get { return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began; }
        }

        public static bool IsTouchMove
        {
            get { return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved; }
        }

        public static bool IsTouchEnd
        {
            get { return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended; }
        }

        public static bool IsMultiTouchBegin
        {
            get { return GetMultiTouchPositionsByPhase(TouchPhase.Began).Length > 0; }
        }

        /// <summary>
        /// Position of the first touch; the last known one when no finger is on the screen.
        /// </summary>
        public static Vector2 GetTouchPosition()
        {
            if (Input.touchCount > 0)
            {
                _lastTouchPosition = Input.GetTouch(0).position;
            }
            return _lastTouchPosition;
        }

        /// <summary>
        /// Screen positions of the touches in the given phase; z holds each touch's finger id.
        /// </summary>
        public static Vector3[] GetMultiTouchPositionsByPhase(TouchPhase phase)
        {
            List<Vector3> positions = new List<Vector3>();
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == phase)
                {
                    positions.Add(new Vector3(touch.position.x, touch.position.y, touch.fingerId));
                }
            }
            return positions.ToArray();
        }

        public static bool IsMultiTouchMove(int fingerId)
        {
            Touch touch;
            return TryGetTouch(fingerId, out touch) && touch.phase == TouchPhase.Moved;
        }

        public static bool IsMultiTouchEnd(int fingerId)
        {
            Touch touch;
            return TryGetTouch(fingerId, out touch) && touch.phase == TouchPhase.Ended;
        }

        public static Vector2 GetMultiTouchPositionByID(int fingerId)
        {
            Touch touch;
            if (TryGetTouch(fingerId, out touch))
            {
                _lastTouchPosition = touch.position;
            }
            return _lastTouchPosition;
        }

        private static bool TryGetTouch(int fingerId, out Touch touch)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                touch = Input.GetTouch(i);
                if (touch.fingerId == fingerId)
                {
                    return true;
                }
            }
            touch = default(Touch);
            return false;
        }
    }
}
