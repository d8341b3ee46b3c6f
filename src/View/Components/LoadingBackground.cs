/*
 * Drives a loading bar. Play colors the background and loader, collapses the loader to zero width
 * and tweens its x scale to 1 after an optional delay, then raises OnFinished. With finishOnTap, a
 * tap kills the tween and raises OnFinished early.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velterel.View.Components
{
	public class LoadingBackground : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField] private Image _imageBackground;
		[SerializeField] private Image _imageLoader;

		/// <summary>
		/// Starts as an empty delegate, so it can be invoked while nothing is subscribed.
		/// </summary>
		public Action OnFinished = () => { };

		private bool _finishOnTap;
		private Sequence _sequence;

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (_finishOnTap)
			{
				Stop();
				OnFinished.Invoke();
				// The flag is cleared so that a second tap does not raise OnFinished again.
				_finishOnTap = false;
			}
		}

		public void Play(Color backgroundColor, Color loaderColor, float duration, float delay = 0, bool finishOnTap = false)
		{
			_finishOnTap = finishOnTap;
			
			_imageBackground.color = backgroundColor;
			_imageLoader.color = loaderColor;

			Transform loader = _imageLoader.transform;
			loader.localScale = new Vector3(0, 1, 1);

			_sequence = DOTween.Sequence();
			_sequence.AppendInterval(delay);
			_sequence.Append(loader.DOScaleX(1, duration));
			_sequence.AppendCallback(TweenCompleteHandler);
		}
		
		/// <summary>
		/// Only restores the loader's zero width; it does not stop a running sequence.
		/// </summary>
		public void Reset()
		{
			Transform loader = _imageLoader.transform;
			loader.localScale = new Vector3(0, 1, 1);
		}

		public void Stop()
		{
			if (_sequence != null)
			{
				_sequence.Kill();
			}
		}

		private void TweenCompleteHandler()
		{
			OnFinished();
		}
	}
}
