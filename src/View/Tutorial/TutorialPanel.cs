/*
 * A swipeable four-frame pager over a ScrollRect. Update turns horizontal swipes into frame
 * changes, and OnScrollValueChanged steers the scroll toward the selected frame's flag by setting
 * velocity rather than position. Listeners receive the new index through OnFrameSelected. Viewport
 * and content widths are cached one frame after Awake, once layout has settled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.Tutorial
{
    public class TutorialPanel : MonoBehaviour
    {
        [SerializeField]
        private List<RectTransform> _flags;

        [SerializeField]
        private ScrollRect _scrollRect;

        /// <summary>
        /// Index of the selected frame, kept in 0..3 by GoNextFrame and GoPrevFrame; it also
        /// indexes _flags.
        /// </summary>
        private int _frameSelected;
        private float _viewportWidth;
        private float _contentWidth;

        private float _lastPosition;

        /// <summary>
        /// Seconds accumulated across calls while the scroll is still moving away from the target;
        /// a reversal is forced only after this exceeds 0.2.
        /// </summary>
        private float timeSinceDirectionChange;

        public Action<int> OnFrameSelected = _ => { };

        public void GoNextFrame()
        {
            _frameSelected = _frameSelected < 3 ? _frameSelected + 1 : _frameSelected;

            OnFrameSelected(_frameSelected);

            OnScrollValueChanged();
        }

        public void GoPrevFrame()
        {
            _frameSelected = _frameSelected > 0 ? _frameSelected - 1 : _frameSelected;

            OnFrameSelected(_frameSelected);

            OnScrollValueChanged();
        }


        public void OnScrollValueChanged()
        {
            // While the scroll already moves faster than three screen widths per second, it is
            // left alone.
            if (Mathf.Abs(_scrollRect.velocity.x) > (Screen.width * 3)) return;

            var desiredPosition = (_flags[_frameSelected].offsetMin.x + _flags[_frameSelected].offsetMax.x) / 2;

            // Maps the flag's centre to a normalized position: with viewport 1000, content 4000
            // and flag centre 2500, this gives (2500 - 500) / 3000 ≈ 0.667.
            var desiredPositionNormalized = (desiredPosition - _viewportWidth / 2) / (_contentWidth - _viewportWidth);

            // Within 0.01 of the target, the position snaps exactly and the counter resets.
            if (Mathf.Abs(_scrollRect.horizontalNormalizedPosition - desiredPositionNormalized) <= 0.01f)
            {
                timeSinceDirectionChange = 0f;
                _scrollRect.horizontalNormalizedPosition = desiredPositionNormalized;

                return;
            }
            else if (_scrollRect.horizontalNormalizedPosition > desiredPositionNormalized)
            {
                timeSinceDirectionChange += Time.deltaTime;

                // Positive x velocity moves content right and lowers the normalized position, so a
                // negative velocity here is heading the wrong way; it is given 0.2 s before being
                // reversed.
                if (_scrollRect.velocity.x < 0)
                {
                    if (timeSinceDirectionChange > .2f)
                    {
                        timeSinceDirectionChange = 0f;

                        _scrollRect.velocity = new Vector2(Screen.width * 3, 0f);

                        return;
                    }
                    else
                    {
                        return;
                    }
                }

                timeSinceDirectionChange = 0f;
                _scrollRect.velocity = new Vector2(Screen.width * 3, 0f);

                return;
            }
            else
            {
                timeSinceDirectionChange += Time.deltaTime;

                if (_scrollRect.velocity.x > 0)
                {
                    if (timeSinceDirectionChange > .2f)
                    {
                        timeSinceDirectionChange = 0f;
                        _scrollRect.velocity = new Vector2(-Screen.width * 3, 0f);

                        return;
                    }
                    else
                    {
                        return;
                    }
                }

                timeSinceDirectionChange = 0f;
                _scrollRect.velocity = new Vector2(-Screen.width * 3, 0f);


                return;
            }
        }

        void Awake()
        {
            StartCoroutine(SetScrollPositionForSelectedPage());
        }

        private void Update()
        {
            if (TouchUtil.IsTouchBegin)
            {
                _lastPosition = TouchUtil.GetTouchPosition().x;
                return;
            }

            if (TouchUtil.IsTouchEnd)
            {
                var currentPos = TouchUtil.GetTouchPosition().x;

                // A touch that ends more than a tenth of the screen width right of where it began
                // selects the previous frame; one that ends as far left selects the next.
                if (currentPos > (_lastPosition + Screen.width / 10))
                {
                    GoPrevFrame();
                }
                else if (currentPos < (_lastPosition - Screen.width / 10))
                {
                    GoNextFrame();
                }

                return;
            }
        }

        private IEnumerator SetScrollPositionForSelectedPage()
        {
            // Waiting for end of frame lets layout size the viewport and content before their
            // widths are read.
            yield return new WaitForEndOfFrame();
            _viewportWidth = _scrollRect.viewport.rect.width;
            _contentWidth = _scrollRect.content.rect.width;

            _scrollRect.horizontalNormalizedPosition = 0f;
        }
    }
}
