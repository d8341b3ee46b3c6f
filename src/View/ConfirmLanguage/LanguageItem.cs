/*
 * A clickable language flag that reports its serialized language through OnClicked and creates two
 * child overlays on demand: a download badge and a percentage label. Each overlay is instantiated
 * from a prefab on its first Show and only reactivated after that, so Hide, Select, UnSelect and
 * Update calls made before the first Show do nothing. The border and badge colors switch between
 * brown for selected and blue for unselected. The border Image is looked up in Start, so border
 * calls made before Start are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Velterel.Model;
using Velterel.View.Utils;
using Velterel.Constants;
using DG.Tweening;

namespace Velterel.View.ConfirmLanguage
{
	public class LanguageItem : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private LocalizationLanguage _language;

		public Color32 BorderBlue = new Color32(45, 78, 107, 255);
		public Color32 BorderBrown = new Color32(65, 38, 17, 255);

		private DownloadIcon _downloadIcon;
		private Image borderImage;
		private AudioLoadingProgressItem _loadingProgress;

		/// <summary>
		/// Defaults to a no-op delegate, so a click before any handler is assigned does not throw.
		/// </summary>
		public Action<LocalizationLanguage> OnClicked = (LocalizationLanguage l) => { };

		void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
		{
			OnClicked(_language);
		}

		public RectTransform rectTransform
		{
			get
			{
				return gameObject.transform as RectTransform;
			}
		}
		
		public LocalizationLanguage Language
		{
			get { return _language; }
		}

		void Start ()
		{		
			borderImage = gameObject.GetComponent<Image>();
		}

		public void ShowDownloadIcon()
		{
			if (_downloadIcon == null)
			{
                // Created as a child of this flag and kept for reuse; the offset is relative to
                // the flag's pivot.
                _downloadIcon = ViewUtil.Instantinate<DownloadIcon>(UIPrefabPathes.DownloadIcon, transform, false);
                (_downloadIcon.transform as RectTransform).localPosition = new Vector3(120, -140, 0f);
            }
            else
			{
				_downloadIcon.gameObject.SetActive(true);
			}
		}
		
		public void HideDownloadIcon()
		{
			if (_downloadIcon != null)
			{
				_downloadIcon.gameObject.SetActive(false);
			}
		}
		
		public void SelectDownloadIcon()
		{
			if (_downloadIcon != null)
			{
				_downloadIcon.bgImage.color = BorderBrown;
			}
		}
		
		public void UnSelectDownloadIcon()
		{
			if (_downloadIcon != null)
			{
				_downloadIcon.bgImage.color = BorderBlue;
			}
		}

		public void ShowLoadingProgress()
		{
			if (_loadingProgress == null)
			{
				_loadingProgress = ViewUtil.Instantinate<AudioLoadingProgressItem>(UIPrefabPathes.AudioLoadingProgress, transform, false);
				(_loadingProgress.transform as RectTransform).localPosition = new Vector3(0f, 0f, 0f);
			}
			else
			{
				_loadingProgress.gameObject.SetActive(true);
			}
			// Every show resets the label to 0%, including a reactivation after an earlier
			// download.
			UpdateLoadingProgress(0);
		}
		
		public void UpdateLoadingProgress(int percent)
		{
			if (_loadingProgress != null)
			{
				// For example, 42 becomes "42%"; the value is not clamped to 0–100.
				_loadingProgress.SetText(percent + "%");
			}
		}
		
		public void HideLoadingProgress()
		{
			if (_loadingProgress != null)
			{
				_loadingProgress.gameObject.SetActive(false);
			}
		}

		public void ShowBorder()
		{
			if (borderImage != null)
			{
				borderImage.color = BorderBrown;
			}
		}
		
		public void HideBorder()
		{
			if (borderImage != null)
			{
				// Sets alpha to zero instead of disabling the Image, so the component stays
				// enabled.
				borderImage.color = new Color32(0, 0, 0, 0);
			}
		}
	}
}
