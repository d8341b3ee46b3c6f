/*
 * Scrolls a content transform horizontally by finger drags within x bounds and reports its
 * normalized position. Update reads input either through TouchUtil as one pointer treated as
 * finger 0, or, after Init, from every Input touch keyed by fingerId. A touch counts only when
 * IsAvailableFor finds it on this object's collider. The first Moved event for a finger starts a
 * drag, later ones move the content through Drag and SetContentPosition, and release fires
 * OnDragEnds with the hold time. LateUpdate then raises OnValueChanged once per frame when x
 * changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velterel.Constants;
using Velterel.Utils;

namespace Velterel.View.Components
{
    public class MainMenuScroller : MonoBehaviour
    {
        public Action OnTouchBegin;
        /// <summary>
        /// Receives the hold time in seconds and the screen position of the release; EndDrag shows
        /// how each input mode fills both.
        /// </summary>
        public Action<float, Vector2> OnDragEnds;
        public Action OnDraggingBegin;

        /// <summary>
        /// Called when view is moved. Gives out real position of the view in normalized coords [0...1]
        /// </summary>
        public Action<Vector2> OnValueChanged       = normalizedPosition => {};

        /// <summary>
        /// Object to be moved
        /// </summary>
        [SerializeField] private Transform _transformContent        = null;

        [Header("Control")] 
        [SerializeField] private float _elasticity                  = 0.1f;
        [SerializeField] private bool _inertia                      = true;
        [SerializeField] private float _decelerationRate            = 0.135f;
        
        /// <summary>
        /// Using for setting colliders
        /// </summary>
        [SerializeField] private bool _setCollidersOnAwake          = true;

        /// <summary>
        /// Regularly check the collider availability
        /// </summary>
        private Collider _collider                                  = null;     /// Can be null
        private Collider2D _collider2D                              = null;     /// Can be null

        /// <summary>
        /// Minimal clamping value
        /// </summary>
        private float _xMin                                         = 0f;

        /// <summary>
        /// Maximum clamping value
        /// </summary>
        private float _xMax                                         = 0f;

        /// <summary>
        /// Horizontal velocity on pixel scale
        /// </summary>
        private Vector2 _velocity                                   = Vector2.zero;
        
        /// <summary>
        /// Vector position of content from last frame.
        /// Using for calculate offset position
        /// </summary>
        private Vector2 _prevPosition                               = Vector2.zero;

        /// <summary>
        /// Enabled state. If not, Update and LateUpdate are ignored
        /// </summary>
        private bool _isEnabled                                     = true;

        /// <summary>
        /// Finger id of the latest touch that began on this scroller's collider in device-input
        /// mode; -1 until one does.
        /// </summary>
        private int _touchIndex                                     = -1;

        /// <summary>
        /// False reads one pointer through TouchUtil as finger 0. True is set only by Init and
        /// walks every Input touch, keeping per-finger state by fingerId.
        /// </summary>
        private bool UseDeviceInput                                 = false;

        /// <summary>
        /// Scratch vector that SetContentPosition reuses so that y and z stay as they are while x
        /// is clamped.
        /// </summary>
        private Vector3 _newPosition;

        /// <summary>
        /// Per finger, the realtimeSinceStartup value when its touch began; it is used to work out
        /// the hold time on release.
        /// </summary>
        private Dictionary<int, float> _tapDelays                   = new Dictionary<int, float>();

        /// <summary>
        /// Per finger, the last screen position seen, so Drag can take the x change since the
        /// previous Moved event.
        /// </summary>
        private Dictionary<int, Vector2> _lastPositions             = new Dictionary<int, Vector2>();

        /// <summary>
        /// Per-finger drag flag; a finger with no key counts as not dragging.
        /// </summary>
        private Dictionary<int, bool> _isDragging                   = new Dictionary<int, bool>();

        #region PUBLIC_METHODS

        /// <summary>
        /// Switches to device input, so a scroller set up through Init ignores TouchUtil from then
        /// on.
        /// </summary>
        public void Init(Transform content, float xMin, float xMax)
        {
            _transformContent       = content;
            SetMinMax(xMin, xMax);
            UseDeviceInput          = true;
        }

        /// <summary>
        /// Content already outside a new range is not moved here; Drag then damps movement by the
        /// overshoot.
        /// </summary>
        public void SetMinMax(float xMin, float xMax)
        {
            _xMin                   = xMin;
            _xMax                   = xMax;
        }

        public virtual void StopMovement()
        {
            _velocity               = Vector2.zero;
        }

        /// <summary>
        /// Unlike SetEnabled, only flips the flag and leaves drag flags, start position and
        /// velocity as they were.
        /// </summary>
        public void SetScrollEnabled(bool isEnabled)
        {
            _isEnabled              = isEnabled;
        }

        /// <summary>
        /// Can be used to clear drag flags
        /// </summary>
        public void ResetDraggingFlag()
        {
            _isDragging.Clear();
        }
        
        /// <summary>
        /// Can be used as an event on UnityEvent
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            // Copying the keys first lets the loop change values, because writing through the
            // indexer while enumerating the dictionary itself invalidates the enumerator. Each
            // tracked finger is marked as dragging, so its next Moved event goes to Drag instead
            // of BeginDrag and OnDraggingBegin does not fire again.
            foreach(int key in new List<int>(_isDragging.Keys))
            {
                _isDragging[key]        = true;
            }
            
            SetScrollEnabled(isEnabled);

            if (isEnabled)
            {
                // Closes finger 0 only and fires OnDragEnds with -1 as the hold time, which a
                // listener can tell apart from a real release.
                EndDrag(0, -1);
                
                /// Reset start position
                _prevPosition           = _transformContent.localPosition;
                
                /// Reset velocity
                _velocity               = Vector2.zero;
            }
        }
        
        public bool IsEnabled()
        {
            return _isEnabled;
        }
        
        #endregion

        #region PRIVATE_METHODS

        private void Awake()
        {
            if (_setCollidersOnAwake)
            {
                SetColliders();
            }
        }

        /// <summary>
        /// Each null argument is replaced by the matching component on this GameObject, which may
        /// itself be missing. Without the Awake call, a caller must call this before any touch can
        /// be accepted.
        /// </summary>
        public void SetColliders(Collider collider = null, Collider2D collider2D = null)
        {
            if(collider == null)
            {
                _collider           = GetComponent<Collider>();
            }
            else
            {
                _collider           = collider;
            }
            if(collider2D == null)
            {
                _collider2D         = GetComponent<Collider2D>();
            }
            else
            {
                _collider2D         = collider2D;
            }
        }
        
        /// <summary>
        /// A disabled scroller ignores input entirely. In both modes a touch that begins only stops
        /// velocity, and the drag itself starts on the first Moved event inside the collider.
        /// </summary>
        private void Update()
        {
            if(_isEnabled == false)
            {
                return;
            }

            if (!UseDeviceInput)
            {
                if (TouchUtil.IsTouchBegin && IsAvailableFor(TouchUtil.GetTouchPosition()))
                {
                    OnTouchBegin?.Invoke();
                    StopMovement();
                }
                /// Drag begin
                else if (TouchUtil.IsTouchMove && IsAvailableFor(TouchUtil.GetTouchPosition()))
                {
                    if(!IsDraggingFinger(0))
                    {
                        BeginDrag(0, TouchUtil.GetTouchPosition());
                    }
                    else
                    {
                        Drag(0, TouchUtil.GetTouchPosition());
                    }
                }
                /// Drag end
                else if(TouchUtil.IsTouchEnd)
                {
                    // Pointer mode has no tap timer, so the hold time is reported as 0. The end is
                    // accepted without an IsAvailableFor check, so lifting outside the collider
                    // still ends the drag.
                    EndDrag(0, 0);
                }
            }
            else
            {
                if(Input.touchCount > 0)
                {
                    for(int i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch     = Input.GetTouch(i);
                        // A Began touch outside the collider records no start time, and that
                        // finger's later release uses whatever start time is stored.
                        if(touch.phase == TouchPhase.Began && IsAvailableFor(touch.position))
                        {
                            OnTouchBegin?.Invoke();

                            SetTapDelay(touch.fingerId);

                            _touchIndex = touch.fingerId;

                            StopMovement();
                        }
                        else if(touch.phase == TouchPhase.Moved && IsAvailableFor(touch.position))
                        {
                            if(!IsDraggingFinger(touch.fingerId))
                            {
                                BeginDrag(touch.fingerId, touch.position);
                            }
                            else
                            {
                                Drag(touch.fingerId, touch.position);
                            }
                        }
                        else if(touch.phase == TouchPhase.Ended)
                        {
                            // A finger with no recorded start leaves tapStartTime at 0, so the
                            // hold time equals the whole time since startup. Example: a touch that
                            // begins at 12.0 s and ends at 12.3 s gives 0.3.
                            float tapStartTime;
                            _tapDelays.TryGetValue(touch.fingerId, out tapStartTime);
                            EndDrag(touch.fingerId, Time.realtimeSinceStartup - tapStartTime);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A finger id that a later touch reuses overwrites the earlier start time instead of
        /// adding a second entry.
        /// </summary>
        private void SetTapDelay(int fingerId)
        {
            Debug.Log("SetTapDelay - " + fingerId);

            if(!_tapDelays.ContainsKey(fingerId))
            {
                _tapDelays.Add(fingerId, Time.realtimeSinceStartup);
            }
            else
            {
                _tapDelays[fingerId]            = Time.realtimeSinceStartup;
            }
        }

        private void SetLastTouchPosition(int fingerId, Vector2 pos)
        {
            if(!_lastPositions.ContainsKey(fingerId))
            {
                _lastPositions.Add(fingerId, pos);
            }
            else
            {
                _lastPositions[fingerId]            = pos;
            }
        }

        private void SetIsDragging(int fingerId, bool flag)
        {
            if(!_isDragging.ContainsKey(fingerId))
            {
                _isDragging.Add(fingerId, flag);
            }
            else
            {
                _isDragging[fingerId]               = flag;
            }
        }

        private bool IsDraggingFinger(int fingerId)
        {
            if(!_isDragging.ContainsKey(fingerId))
            {
                return false;
            }

            return _isDragging[fingerId];
        }
        
        /// <summary>
        /// Runs after every Update of the frame, so it sees the position Drag just set. It compares
        /// only x against the last reported position, so movement in y or z alone raises no event.
        /// </summary>
        private void LateUpdate()
        {
            /// Check if state not enabled
            if(_isEnabled == false)
            {
                return;
            }
            
            if(_transformContent == null)
            {
                return;
            }
            
            /// Check if content was really moved. Fire event
            if (_transformContent.localPosition.x != _prevPosition.x)
            {
                _prevPosition           = _transformContent.localPosition;
                OnValueChanged.Invoke(NormalizedPosition);
            }
        }

        /// <summary>
        /// The 3D collider is tested first, by a screen ray; otherwise the 2D collider is tested at
        /// the screen point converted through Camera.main. With neither collider set, no touch is
        /// accepted and scrolling never starts.
        /// </summary>
        private bool IsAvailableFor(Vector2 touchPosition)
        {
            if(_collider != null)
            {
                return ColliderUtil.RaycastScreenPointWithBlocking(_collider, touchPosition.x, touchPosition.y);
            }
            else if(_collider2D != null)
            {
                return ColliderUtil.OverlapPointWithBlocking(_collider2D, Camera.main.ScreenToWorldPoint(touchPosition));
            }

            return false;
        }
        
        /// First step of drag. Saves start drag position.
        private void BeginDrag(int fingerId, Vector2 touchPosition)
        {
            // The first Moved event only records the position, and the content does not move until
            // the next Moved event reaches Drag.
            SetIsDragging(fingerId, true);
            SetLastTouchPosition(fingerId, touchPosition);

            OnDraggingBegin?.Invoke();
        }

        /// Final step of drag. Finishes Drag process.
        private void EndDrag(int fingerId, float holdTapTime)
        {
            // Only the flag is cleared; the last position and start time stay stored until that
            // finger id is used again.
            SetIsDragging(fingerId, false);

            /// Calculated holdTapTime
            if (!UseDeviceInput)
            {
                OnDragEnds?.Invoke(holdTapTime, TouchUtil.GetTouchPosition());
            }
            else
            {
                OnDragEnds?.Invoke(holdTapTime, GetFingerPosition(fingerId));
            }
        }

        /// <summary>
        /// Looks up the finger among the current touches. If it is not found, falls back to the
        /// first touch, or to the zero vector when there are no touches.
        /// </summary>
        private Vector2 GetFingerPosition(int fingerId)
        {
            for(int i = 0; i < Input.touchCount; i++)
            {
                Touch touch     = Input.GetTouch(i);
                if(touch.fingerId == fingerId)
                {
                    return touch.position;
                }
            }

            return Input.touchCount > 0 ? Input.GetTouch(0).position : Vector2.zero;
        }

        /// Main logic of MainMenuScroller
        private void Drag(int fingerId, Vector2 touchPosition)
        {
            // Only the horizontal part of the finger movement is used; y is dropped.
            Vector3 touchDelta              = new Vector2(touchPosition.x - _lastPositions[fingerId].x, 0);
            SetLastTouchPosition(fingerId, touchPosition);

            // When the content sits outside [xMin, xMax], the step is scaled by 1 minus overshoot
            // divided by ViewWidth, clamped to 0..1. Example: an overshoot of half of ViewWidth
            // halves the step, and an overshoot of ViewWidth or more stops it.
            float curOffset                 = Mathf.Abs(CalculateOffset().x);
            if(curOffset > 0)
            {
                touchDelta                 *= Mathf.Clamp((1.0f - curOffset / ViewValues.ViewWidth), 0.0f, 1.0f);
            }

            // Steps under one pixel after damping are dropped and not saved up, because the last
            // position was already moved to the new touch.
            if(touchDelta.magnitude >= 1.0f)
            {
                // Pointer mode converts pixels to units with CameraPixelsToUnits, device mode with
                // PixelsToUnits.
                if (!UseDeviceInput)
                {
                    SetContentPosition(_transformContent.localPosition + touchDelta * ViewValues.CameraPixelsToUnits);
                }
                else
                {
                    SetContentPosition(_transformContent.localPosition + touchDelta * ViewValues.PixelsToUnits);
                }
            }
        }

        /// <summary>
        /// Only x is taken from the argument, and it is clamped to [xMin, xMax]. Example: bounds
        /// -20..0, current x -19 and requested x -25 give -20.
        /// </summary>
        private void SetContentPosition(Vector2 position)
        {
            if(position.x != _transformContent.localPosition.x)
            {
                _newPosition                     = _transformContent.localPosition;
                _newPosition.x                  += (position.x - _transformContent.localPosition.x);
                if (_newPosition.x > _xMax)
                    _newPosition.x               = _xMax;
                else if (_newPosition.x < _xMin)
                    _newPosition.x               = _xMin;
                _transformContent.localPosition  = _newPosition;
            }
        }
        
        /// <summary>
        /// Returns the signed x distance that would bring the content back inside the bounds, or
        /// zero when it is inside. Example: xMin -20 with x -25 gives +5; xMax 0 with x 3 gives -3.
        /// </summary>
        private Vector2 CalculateOffset()
        {
            Vector2 offset                  = Vector2.zero;
            float contentX                  = _transformContent.localPosition.x;

            if(contentX < _xMin)
            {
                offset.x                    = _xMin - contentX;
            }
            else if(contentX > _xMax)
            {
                offset.x                    = _xMax - contentX;
            }

            return offset;
        }
        
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Elasticity coefficient.
        /// </summary>
        public float Elasticity
        {
            get { return _elasticity;  }
            set { _elasticity = value; }
        }

        /// <summary>
        /// Inertia flag.
        /// </summary>
        public bool Inertia
        {
            get
            {
                return _inertia;
            }

            set
            {
                _inertia = value;
            }
        }

        /// <summary>
        /// Deceleration rate.
        /// </summary>
        public float DecelerationRate
        {
            get
            {
                return _decelerationRate;
            }

            set
            {
                _decelerationRate = value;
            }
        } 
        
        /// <summary>
        /// Normalized content position
        /// </summary>
        public Vector2 NormalizedPosition
        {
            get
            {
               return new Vector2(HorizontalNormalizedPosition, 0f);
            }
        }
        
        /// <summary>
        /// Content position
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return new Vector2(HorizontalPosition, 0f);
            }
        }

        public float HorizontalNormalizedPosition
        {
            get
            {
                // HorizontalPosition can leave 0..1 when the content is outside its bounds; this
                // clamps it for OnValueChanged.
                return Mathf.Clamp01(HorizontalPosition);
            }
        }
        
        public float HorizontalPosition
        {
            // Maps xMax to 0 and xMin to 1. Example: bounds -10..0 with x -5 gives 1 - 5/10 = 0.5.
            // This needs xMin and xMax to differ.
            get { return 1 - (_transformContent.localPosition.x - _xMin) / (_xMax - _xMin); }
        }
        #endregion
    }
}
