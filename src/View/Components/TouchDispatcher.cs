/*
 * Turns touches on this object's 3D or 2D collider into tap and horizontal swipe callbacks. Update
 * runs a small per-frame state machine: a began touch that hits the collider records its finger id
 * and start point; moves of that finger past a screen-width threshold mark a drag and fix its
 * direction; the finger's end fires OnTouchUp with no drag or OnSwipe after one, then resets. The
 * 3D collider is tested first, and CheckCollision is the overridable 2D test.
 */
using UnityEngine;
using Velterel.Constants;
using Velterel.Utils;


namespace Velterel.View.Components
{
	public class TouchDispatcher : MonoBehaviour 
	{
        protected Collider _collider;
        protected Collider2D _collider2D;

		/// <summary>
		/// Handlers start as empty lambdas so they can be invoked without null checks; OnTouched
		/// gets the SetData payload, Time.time and the count of touches that began this frame.
		/// </summary>
		public System.Action<object, float, int> OnTouched = (data, time, touchesCount) => {};
		public System.Action<object> OnTouchUp = ( data ) => {};
		public System.Action<TouchUtil.SwipeDirection> OnSwipe = ( data ) => {};

        object _data;
        Vector2 _startTouchPosition = Vector2.zero;
        bool _wasTouchBegin;
        bool _wasDrag;
        /// <summary>
        /// -1 means no finger is being tracked.
        /// </summary>
        int _fingerID = -1;
        
        TouchUtil.SwipeDirection _swipeDirection;

        public Vector2 LastTouchPosition { get; private set; }

		public void Start() 
		{
            _collider = GetComponent<Collider>();
            _collider2D = GetComponent<Collider2D>();
        }
		
		public void Update ()
		{
            if (TouchUtil.IsMultiTouchBegin)
            {
                int touchesCount = TouchUtil.GetMultiTouchPositionsByPhase(TouchPhase.Began).Length;
                // Each position is a Vector3 whose z carries the finger id, read back at the cast
                // below; assigning to a Vector2 drops z.
                foreach (Vector3 touch in TouchUtil.GetMultiTouchPositionsByPhase(TouchPhase.Began))
                {
                    _startTouchPosition = touch;
                    LastTouchPosition = _startTouchPosition;

                    if (_collider != null && ColliderUtil.RaycastScreenPointWithBlocking(_collider, _startTouchPosition.x, _startTouchPosition.y))
                    {
                        OnTouched(_data, Time.time, touchesCount);
                        _fingerID = (int)touch.z;
                        _wasTouchBegin = true;
                        _wasDrag = false;
                        // Only the first touch that hits the collider is tracked; the rest are
                        // ignored.
                        break;
                    }
                    else if (_collider2D != null)
                    {
                        // _startTouchPosition has no z, so the world point is computed at depth
                        // zero from the main camera.
                        var worldPosition = Camera.main.ScreenToWorldPoint(_startTouchPosition);
                        var isCollided = CheckCollision(worldPosition);
                        if (isCollided)
                        {
                            OnTouched(_data, Time.time, touchesCount);
                            _fingerID = (int)touch.z;
                            _wasTouchBegin = true;
                            _wasDrag = false;
                            break;
                        }
                    }
                }
            }
            else if (TouchUtil.IsMultiTouchMove(_fingerID))
            {
                // The direction is decided once; after _wasDrag is set, later moves of the same
                // finger change nothing.
                if (_wasTouchBegin && !_wasDrag)
                {
                    LastTouchPosition = TouchUtil.GetMultiTouchPositionByID(_fingerID);

                    Vector2 distance = LastTouchPosition - _startTouchPosition;

                    // The threshold scales with screen width, so the same physical fraction of the
                    // screen counts as a drag on any resolution.
                    if (distance.magnitude > Screen.width * Config.InterpretedAsDragFactor)
                    {
                        // Only the horizontal sign decides the direction: start x 500 and current
                        // x 300 give 200, so Left; a mostly vertical drag past the threshold still
                        // reports Left or Right.
                        if (_startTouchPosition.x - LastTouchPosition.x > 0)
                        {
                            _swipeDirection = TouchUtil.SwipeDirection.Left;
                        }
                        else
                        {
                            _swipeDirection = TouchUtil.SwipeDirection.Right;
                        }

                        _wasDrag = true;
                    }
                }
            }
            else if (TouchUtil.IsMultiTouchEnd(_fingerID) && _wasTouchBegin)
            {
                if (!_wasDrag)
                {
                    OnTouchUp(_data);
                }
                else
                {
                    OnSwipe(_swipeDirection);
                }

                _wasTouchBegin = false;
                _wasDrag = false;
                _fingerID = -1;
            }
		}

        protected virtual bool CheckCollision(Vector3 worldPosition)
        {
            return ColliderUtil.OverlapPointWithBlocking(_collider2D, worldPosition);
        }

        public void SetData(object data)
        {
            _data = data;
        }

        /// <summary>
        /// Clearing this flag mid-touch makes the finger's end fire nothing.
        /// </summary>
        public void SetHasTouched(bool isTouched)
        {
            _wasTouchBegin = isTouched;
        }
    }
}
