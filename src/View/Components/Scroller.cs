using System;
using UnityEngine;
using Velterel.Constants;
using Velterel.Utils;
using DG.Tweening;
using Velterel.Service;

namespace Velterel.View.Components
{
    public class Scroller : MonoBehaviour
    {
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
        /// Flag that is true when user touch and moving object
        /// </summary>
        private bool _isDragging                                    = false;
        
        /// <summary>
        /// Last saved touch position
        /// </summary>
        private Vector2 _lastTouchPosition                          = Vector2.zero;
        
        /// <summary>
        /// Vector position of content from last frame.
        /// Using for calculate offset position
        /// </summary>
        private Vector2 _prevPosition                               = Vector2.zero;

        /// <summary>
        /// Enabled state. If not, Update and LateUpdate are ignored
        /// </summary>
        private bool _isEnabled                                     = true;

        private int _touchIndex                                     = -1;

        #region PUBLIC_METHODS

        public void Init(Transform content, float xMin, float xMax)
        {
            _transformContent       = content;
            SetMinMax(xMin, xMax);
        }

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
        /// Can be used as an event on UnityEvent
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            _isDragging             = isEnabled;
            
            _isEnabled              = isEnabled;

            if (isEnabled)
            {
                EndDrag();
                
                /// Reset start position
                _prevPosition       = _transformContent.localPosition;
                
                /// Reset velocity
                _velocity           = Vector2.zero;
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
            _collider               = GetComponent<Collider>();
            _collider2D             = GetComponent<Collider2D>();
        }
        
        private void Update()
        {
            if(_isEnabled == false)
            {
                return;
            }
            
            if(Input.touchCount > 0)
            {
                for(int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch     = Input.GetTouch(i);
                    if(touch.phase == TouchPhase.Began && IsAvailableFor(touch.position))
                    {
                        _touchIndex = touch.fingerId;
                        StopMovement();
                    }
                    else if(touch.fingerId == _touchIndex && touch.phase == TouchPhase.Moved && IsAvailableFor(touch.position))
                    {
                        if(!_isDragging)
                        {
                            BeginDrag(touch.position);
                        }
                        else
                        {
                            Drag(touch.position);
                        }
                    }
                    else if(touch.fingerId == _touchIndex && touch.phase == TouchPhase.Ended)
                    {
                        EndDrag();
                    }
                }
            }
        }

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

            /// Process position
            float deltaTime             = Time.deltaTime;
            Vector2 offset              = CalculateOffset();
            
            /// Check if we are not currently moving with the finger
            if(_isDragging == false)
            {
                /// Check if object should be moved to the clamping region, or it has already come to rest
                if (offset != Vector2.zero || _velocity != Vector2.zero)
                {
                    Vector2 position     = _transformContent.localPosition;

                    /// Check if we don't need to do a relocation consuming our velocity
                    if(offset.x != 0)
                    {
                        float calculatedX    = _velocity.x;
                        position.x           = Mathf.SmoothDamp(_transformContent.localPosition.x, (_transformContent.localPosition.x + offset.x), ref calculatedX, _elasticity, Mathf.Infinity, deltaTime);
                        _velocity.x          = calculatedX;
                    }
                    /// Velocity should be applied to real object
                    else if(_inertia)
                    {
                        /// Dump velocity
                        _velocity.x         *= Mathf.Pow(_decelerationRate, deltaTime);
                        if(Mathf.Abs(_velocity.x) < 1)
                        {
                            _velocity.x     = 0f;
                        }
                        position.x         += _velocity.x * deltaTime;
                    }
                    /// No inertia => reset velocity
                    else
                    {
                        _velocity.x         = 0f;
                    }
                    
                    /// Set view new position
                    if (_velocity != Vector2.zero)
                    {
                        SetContentPosition(position);
                    }
                }
            }
            
            /// Check if we are currently moving with the finger
            if(_isDragging && _inertia)
            {
                Vector3 newVelocity     = (_transformContent.localPosition - new Vector3(_prevPosition.x, _prevPosition.y)) / deltaTime;
                _velocity               = Vector3.Lerp(_velocity, newVelocity, deltaTime * 10f);
            }
            
            /// Check if content was really moved. Fire event
            if (_transformContent.localPosition.x != _prevPosition.x)
            {
                _prevPosition           = _transformContent.localPosition;
                OnValueChanged.Invoke(NormalizedPosition);
            }
        }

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
        private void BeginDrag(Vector2 touchPosition)
        {
            SoundService.PlaySound("sfx_ui_select_0" + UnityEngine.Random.Range(1, 4), SoundService.SoundType.SFX);
            
            _lastTouchPosition = touchPosition;
            _isDragging = true;
        }

        /// Final step of drag. Finishes Drag process.
        private void EndDrag()
        {
            _isDragging = false;
        }

        /// Main logic of Scroller
        private void Drag(Vector2 touchPosition)
        {
            /// Calculate current deltaPosition, considering we move in the exact direction
            Vector3 touchDelta              = new Vector2(touchPosition.x - _lastTouchPosition.x, 0);
            _lastTouchPosition              = touchPosition;

            /// Dump delta according to the offset amount, when offset gets smaller we also get more flexible scroll
            float curOffset                 = Mathf.Abs(CalculateOffset().x);
            if(curOffset > 0)
            {
                touchDelta                 *= Mathf.Clamp((1.0f - curOffset / ViewValues.ViewWidth), 0.0f, 1.0f);
            }

            /// Offset is valid => apply offset to the content
            if(touchDelta.magnitude >= 1.0f)
            {
                SetContentPosition(_transformContent.localPosition + touchDelta * ViewValues.PixelsToUnits);
            }
        }

        private void SetContentPosition(Vector2 position)
        {
            if(position.x != _transformContent.localPosition.x)
            {
                _transformContent.localPosition  += new Vector3(position.x - _transformContent.localPosition.x, 0);
            }
        }
        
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
                return Mathf.Clamp01(HorizontalPosition);
            }
        }
        
        public float HorizontalPosition
        {
            get { return 1 - (_transformContent.localPosition.x - _xMin) / (_xMax - _xMin); }
        }
        #endregion
    }
}
