/*
 * Drives the overlay controls of the collectibles screen: the home, grid and back buttons, a
 * purchase popup, the area title and a share button. Grid and back clicks switch between two UI
 * modes that change which buttons are visible. Sharing passes through a parental gate, then
 * renders the screenshot camera into a 512x512 PNG under the persistent data path and dispatches a
 * social share event. SetScreenshotCamera and EnablePreviewMode must run before a share click,
 * because the camera and the preview are used without null checks.
 */
using System;
using System.Collections;
using System.IO;
using DG.Tweening;
using Velterel.Service;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.View.Utils;
using Velterel.Constants;
using static Velterel.Controller.SocialEventPayloads;


namespace Velterel.View
{
	public class CollectiblesUIView : FadingEventView
	{
		private const int DEFAULT_MODE = 0;
		private const int GRID_MODE = 1;
		private const int SCREENSHOT_WIDTH = 512;
		private const int SCREENSHOT_HEIGHT = 512;
		private const string SCREENSHOT_NAME = "Share.png";
		private Action<Area> _onHomeClicked;
		/// <summary>
		/// Defaults to an empty action, so OnHelpButtonClick can invoke it before a handler is
		/// assigned. _onHomeClicked has no default and must be set before the home button is used.
		/// </summary>
		private Action _onHelpClicked = () => { };

		internal Action<Area> OnHomeClicked
		{
			set { _onHomeClicked = value; }
		}

		internal Action OnHelpClick
		{
			set { _onHelpClicked = value; }
		}
		
		public Action OnShareClick;

		public GameObject gridButton;
		public GameObject homeButton;
		public GameObject backButton;
		[SerializeField]
		private Text _premiumPriceText;
		[SerializeField]
		private TextMeshProUGUI _titleText;
		[SerializeField]
		private TextMeshProUGUI _titleTextShadow;
		[SerializeField]
		private Text _titleText2;
		[SerializeField]
		public GameObject _buttonShare;
		private Camera _screenshotCamera;

		public GameObject purchasePopup;

		int currentUIMode;
		/// <summary>
		/// Becomes true only after the purchase popup's bump animation ends, so closing and the
		/// back key do nothing while the popup is still opening.
		/// </summary>
		bool isPopupFullOpen;
		private string _currentAnimalName;
		private Area _currentArea;
		private CollectiblesPreview _previewPopup;
		

		#region FadingEventView Impl

		/// <summary>
		/// An open popup is closed first. Otherwise default mode goes home and grid mode returns to
		/// default mode.
		/// </summary>
		public override void HandleAndroidBackButtonPressed()
		{
			if (IsInteractable)
			{
				if(isPopupFullOpen)
				{
					OnPopupCloseClicked();
				}
				else
				{
					if(currentUIMode == DEFAULT_MODE)
					{
						OnHomeButtonClick();
					}
					else
					{
						OnBackButtonClick();
					}
				}
			}
		}

		#endregion

		#region ViewBase Impl

		public override void StartWith(object parameters)
		{
			base.StartWith(parameters);
			ShowHomeButton(true);
		}
		
		/// <summary>
		/// Passes zero to the base whatever delay is given, then drops the references to buttons,
		/// texts and callbacks.
		/// </summary>
		public override void DestroyView(float delay)
		{
			base.DestroyView(0f);

			gridButton = null;
			homeButton = null;
			backButton = null;
			purchasePopup = null;
			_onHomeClicked = null;
			OnHomeClicked = null;
			_onHelpClicked = null;
			OnHelpClick = null;
			_premiumPriceText = null;
			_titleText = null;
			_titleText2 = null;
			_buttonShare = null;
			_titleTextShadow = null;
		}

		#endregion

		/// <summary>
		/// Slides the home button by mirroring its anchored y. With flag true it jumps to -y and
		/// tweens back to y over 0.5 s, so y = 80 starts at -80 and ends at 80. With flag false it
		/// tweens from y to -y.
		/// </summary>
		void ShowHomeButton(bool flag)
		{
			RectTransform rect = homeButton.GetComponent<RectTransform>();
			
			float x = rect.anchoredPosition.x;
			float y = rect.anchoredPosition.y;
			
			if (flag)
			{
				rect.anchoredPosition = new Vector2(x, -y);
			}
			else
			{
				y = -y;
			}
	
			DOTween.To(() => rect.anchoredPosition,
 				pos => rect.anchoredPosition = pos, new Vector2(x, y), 0.5f);
		}

		#region UI Handlers

		public void OnHomeButtonClick()
		{
			_onHomeClicked.Invoke(_currentArea);
		}
		
		public void OnHelpButtonClick() {
			_onHelpClicked.Invoke();
		}

		public void OnGridButtonClicked()
		{
			SwitchUIMode();
		}

		public void OnBackButtonClick()
		{
			SwitchUIMode();
		}

		/// <summary>
		/// Ignored until the preview's animation completes. The preview cannot close while the gate
		/// is up, and closing is allowed again 0.1 s after the gate finishes, whether it passed or
		/// not.
		/// </summary>
		public void OnShareButtonClick()
		{
            if (!_previewPopup.IsAnimationComplete) { return; }
            _previewPopup.CanClosePopup(false);
			
			ParentalGate parentalGate = ViewUtil.Instantinate<ParentalGate>(UIPrefabPathes.Common.ParentalGate, transform, false);
			parentalGate.OnFinished = result =>
			{
				if (result)
				{
					ShareImage();
				}
                StartCoroutine(OnAfterParentalClose());
			};
		}

	    private IEnumerator OnAfterParentalClose()
	    {
            yield return new WaitForSeconds(0.1f);
	        _previewPopup.CanClosePopup(true);
            ProfilerUtils.Log("CanClosePopup");
	    }

		/// <summary>
		/// Notifies the OnShareClick listener before capturing, then shares the file name with the
		/// animal name set through SetCurrentAnimal.
		/// </summary>
		private void ShareImage()
		{
			if (OnShareClick != null)
			{
				OnShareClick();
			}
			
			CreateScreenShot();

            AnalyticsService.Log("CollectablesItemShare");
			SocialCollectibleShareInfo socialInfo = new SocialCollectibleShareInfo(SCREENSHOT_NAME, _currentAnimalName);
			dispatcher.Dispatch(SocialFeaturesEvent.SocialShare, socialInfo);
		}
		#endregion
		public void SetCurrentAnimal(string animalName)
		{
			_currentAnimalName = animalName;
		}

		public void SetScreenshotCamera(Camera screenshotCamera)
		{
			_screenshotCamera = screenshotCamera;
		}

		/// <summary>
		/// When purchases are enabled, the popup bumps in and counts as fully open only once the
		/// bump ends. Otherwise a warning popup is shown, and the grid and back buttons are enabled
		/// again when it closes.
		/// </summary>
		public void ShowPurchasePopup()
		{
			DisableButtonsInteractable();

			isPopupFullOpen = false;

			if(OptionsModel.PurchasesEnabled)
			{
				purchasePopup.SetActive (true);		
				TweensUtil.DoBump(purchasePopup.transform, () => 
					{
						isPopupFullOpen = true;
					});
			}
			else
			{
				PopupSystem.Instance.Show(PopupType.WarningPopup, null, (object result) => {
					EnableButtonsInteractable();
				});
			}
		}

		public void OnPopupCloseClicked()
		{
			// The flag is cleared before the tween so repeated clicks cannot start a second
			// scale-down. Scale is reset to one after hiding so the next bump starts from normal
			// size.
			if(isPopupFullOpen)
			{
				isPopupFullOpen = false;
				
				TweensUtil.DoScaleDown(purchasePopup.transform, () => 
					{
						purchasePopup.SetActive (false);
						purchasePopup.transform.localScale = Vector3.one;
						EnableButtonsInteractable();
					});
			}
		}

		public void OnPlayClicked()
		{
		}

		public void OnPurchaseClicked()
		{
			dispatcher.Dispatch(PurchasesEvent.WantBuy, PurchasesModel.ALL_ANIMALS_PACK);
		}

		/// <summary>
		/// Stores the area, which is what the home callback receives, and writes the uppercased
		/// localized name into both title labels and the legacy Text.
		/// </summary>
		public void UpdateTitle(Area area)
		{
			_currentArea = area;
			_titleTextShadow.text = _titleText.text = LocalizationModel.GetStringFor(area.ToString()).ToUpper();
            ArabicLabelsUtil.SetSimpleOrArab(_titleText2, LocalizationModel.GetStringFor(area.ToString()).ToUpper());
		}

		
		public void EnablePreviewMode(CollectiblesPreview previewPopup)
		{
			_previewPopup = previewPopup;
			SetMode(true);
		}

		public void EnableListMode()
		{
			SetMode(false);
		}

		private void SetMode(bool isPreview)
		{
			_titleText.gameObject.SetActive(!isPreview);
			_titleTextShadow.gameObject.SetActive(!isPreview);
			_buttonShare.SetActive(isPreview);
		}

		void SwitchUIMode()
		{
			if(currentUIMode == DEFAULT_MODE)
			{
				currentUIMode = GRID_MODE;
			}
			else
			{
				currentUIMode = DEFAULT_MODE;
			}
			UpdadeButtonsActivity();
		}

		/// <summary>
		/// Default mode shows the grid and home buttons and hides back; grid mode shows only back.
		/// </summary>
		void UpdadeButtonsActivity()
		{
			bool isDefaultMode = currentUIMode != GRID_MODE;
			gridButton.SetActive(isDefaultMode);
			homeButton.SetActive(isDefaultMode);
			backButton.SetActive(!isDefaultMode);
		}
		
		private void EnableButtonsInteractable()
		{
			gridButton.GetComponent<BumpButton>().interactable = true;
			backButton.GetComponent<BumpButton>().interactable = true;
		}

		private void DisableButtonsInteractable()
		{
			gridButton.GetComponent<BumpButton>().interactable = false;
			backButton.GetComponent<BumpButton>().interactable = false;
		}

		/// <summary>
		/// The camera is active only for one manual Render into the render texture, which has a
		/// 32-bit depth buffer. Pixels are then read from RenderTexture.active into the texture.
		/// Both targets are cleared before the render texture is destroyed, and the PNG overwrites
		/// any earlier file with the same name.
		/// </summary>
		private void CreateScreenShot()
		{
			Camera cam = _screenshotCamera;
		    cam.gameObject.SetActive(true);
		    RenderTexture rt = new RenderTexture(SCREENSHOT_WIDTH, SCREENSHOT_HEIGHT, 32);
		    
			cam.targetTexture = rt;
			
			Texture2D screenshot = new Texture2D(SCREENSHOT_WIDTH, SCREENSHOT_HEIGHT, TextureFormat.ARGB32, false);
			screenshot.filterMode = FilterMode.Trilinear;
			screenshot.anisoLevel = 9;
			
			cam.Render();
		    
			cam.gameObject.SetActive(false);

		    RenderTexture.active = rt;
			screenshot.ReadPixels(new Rect(0, 0, SCREENSHOT_WIDTH, SCREENSHOT_HEIGHT), 0, 0);
			screenshot.Apply();
			
			cam.targetTexture = null;
		    RenderTexture.active = null;
		    
		    UnityEngine.Object.Destroy(rt);
			
			byte[] bytes = screenshot.EncodeToPNG();
			UnityEngine.Object.Destroy(screenshot);
			File.WriteAllBytes(Application.persistentDataPath + "/" + SCREENSHOT_NAME, bytes);
            ProfilerUtils.Log("ScreenSaved");
		}
	}
}
