/*
 * Shows the collectibles screen for one area: ten animal slots in a five-by-two grid, with colors
 * taken from eight-entry hex tables by area index, and left and right touch areas that cycle
 * through areas 0 to 7. A slot shows its animal unlocked when the pack is bought or the area lists
 * it as unlocked. Otherwise the slot is tinted and opens help. Slots report opening progress
 * through OnPreviewClicked, which drives a CollectiblesPreview and, once the preview is fully
 * open, switches CollectiblesUIView into preview mode. Home and IClosable both end in Close, which
 * dispatches the way back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using Velterel.Constants;

namespace Velterel.View
{
	public class CollectiblesView : BaseView, IClosable
	{
		/// <summary>
		/// Local spacing between neighbouring slots. The second row uses the negative Y offset.
		/// </summary>
		const float X_OFFSET_PER_ITEM = 4.48f;
		const float Y_OFFSET_PER_ITEM = -4.89f;
		const int ANIMALS_COUNT = 10;

		#region myfields
		//Table 5x2

		#region bg color
		private string[] TopBgColors = new string[] { "ff5296", "ffbc00", "2b894c", "f85e25", "7c4925", "a16ce1", "00adff", "00f2ff" };
		/// <summary>
		/// Every color table has eight entries indexed by (int)Area, so areas must map to 0..7, the
		/// range the arrow handlers cycle through.
		/// </summary>
		private string[] BottomBgColors = new string[] { "ff75ac", "ffe740", "37a85d", "fba281", "a37b5f", "b78df1", "43d7ff", "96f9ff" };
		private string[] ItemBgColors = new string[] { "ff96c0", "fae230", "349956", "fa8e66", "936a4e", "aa81ea", "78dcff", "9febff" };
		private string[] ShadowColors = new string[] { "ff247a", "544116", "015a32", "f84300", "4c2a18", "624599", "0d646c", "00c2cc" };
		#endregion

		[SerializeField]
		private MeshColorizer _topBgColorizer;
		[SerializeField]
		private MeshColorizer _bottomBgColorizer;
		[SerializeField]
		private MeshColorizer _leftButtonBgColorizer;
		[SerializeField]
		private MeshColorizer _leftButtonShadowColorizer;
		[SerializeField]
		private MeshColorizer _rightButtonBgColorizer;
		[SerializeField]
		private MeshColorizer _rightButtonShadowColorizer;

		private OpenCollectiblesScreen _data;
		private Area _areaEnteredFrom;
		private Area _currentArea;

		private List<CollectionAnimalView> _animals;
		[SerializeField]
		private Transform _animalsContainer;
		[SerializeField]
		private Transform _scaleAnimalsContainer;

		[SerializeField]
		private TouchDispatcher _leftTouchDispatcher;
		[SerializeField]
		private TouchDispatcher _rightTouchDispatcher;
		[SerializeField]
		private Anchor _leftButtonAnchor;
		[SerializeField]
		private Anchor _rightButtonAnchor;
		private bool _collectiblesHelpShown;

		/// <summary>
		/// Guards Close so repeated home or back presses dispatch only one navigation event. Start
		/// resets it.
		/// </summary>
		bool _closing = false;

		private float _lettersLength;

		#endregion
		#region Game Constants

		private Dictionary<string, Dictionary<string, bool>> _collectiblesData;
		private Dictionary<int, Dictionary<string, float[]>> _lettersPositionData;

		private CollectiblesUIView _collectiblesMenuUI;
		private CollectiblesPreview _preview;

		#endregion


        #region Unity Imlementation

        bool IClosable.Close()
        {
            Close();
            return true;
        }
		#endregion
		

		#region Implementation of BaseView

		/// <summary>
		/// parameters must be an OpenCollectiblesScreen. With any other type, the as cast gives
		/// null and reading AreaID throws. The entry area and the shown area start equal, and the
		/// UI handlers are wired before the first Refresh.
		/// </summary>
		public override void StartWith(BaseViewUI viewUI, object parameters)
		{
			float targetFactor = ViewUtil.GetScaleFactorFor(1f, 0.9f);
            _scaleAnimalsContainer.transform.localScale = new Vector3(targetFactor, targetFactor, targetFactor);

            _data = parameters as OpenCollectiblesScreen;
			_areaEnteredFrom = _currentArea = _data.AreaID;

			_leftTouchDispatcher.OnTouched = OnLeftTouchedHandler;
			_rightTouchDispatcher.OnTouched = OnRightTouchedHandler;

			_collectiblesMenuUI = (CollectiblesUIView)viewUI;
			
			AnalyticsService.Log("CollectiblesMenuOpened", "action");

			InitUIHandlers();
			Refresh ();
			
			CollectiblesModel.isCollectibleParticleActive = false; // Particle Active Problem happened on initialize
			_collectiblesHelpShown = false;

            _collectiblesMenuUI.OnShareClick = OnShareClick;
		}

		/// <summary>
		/// Returns to the main menu when the screen was opened from it. Otherwise it reopens the
		/// current area at its last animal index.
		/// </summary>
		private void Close()
		{
			if(_closing)
				return;
			
			_closing = true;

			if (_data.FromMainMenu)
			{
				dispatcher.Dispatch(ScreensEvent.WantOpenMainMenu);
			}
			else
			{
				dispatcher.Dispatch(ScreensEvent.WantOpenArea, new OpenArea(EnvironmentManager.GetCurrentArea(), null, null, true, null, EnvironmentManager.GetLastAnimalIndex(), false));
			}
		}

		/// <summary>
		/// Relies on Refresh having built _animals. It clears each slot and any open preview before
		/// destroying the object and unloading unused assets.
		/// </summary>
		public override void CloseView (object parameters)
		{
			base.CloseView (parameters);

			for (int i = 0; i < _animals.Count;i++) _animals[i].Clear();

			_animals = null;
			_data = null;
			_collectiblesData = null;
			_lettersPositionData = null;

			if (_preview != null)
				_preview.Clear();
			
			_preview = null;

            Destroy(gameObject);
            Resources.UnloadUnusedAssets();
        }

	    /// <summary>
	    /// Fired by the UI once the parental gate passes, so the preview closes as the share
	    /// starts.
	    /// </summary>
	    private void OnShareClick()
	    {
            ClosePreview();
        }

		protected override void Start ()
		{
			base.Start ();

		    _closing = false;

            CameraService.ZoomCameraTo(ViewValues.CameraNormalSize, 0f, 0f);
            StartCoroutine(WaitUpdateAnchors());
        }

        IEnumerator WaitUpdateAnchors()
        {
            yield return new WaitForSeconds(0.1f);
            _leftButtonAnchor.gameObject.SetActive(true);
            _rightButtonAnchor.gameObject.SetActive(true);
        }

		/// <summary>
		/// Forces all the view to refresh
		/// </summary>
		void Refresh()
		{
			RefreshBackground();
			RefreshAnimals();
			_collectiblesMenuUI.UpdateTitle(_currentArea);
		}
 
		void RefreshBackground()
		{        
			int index = (int)_currentArea;

			// change bg
			_topBgColorizer.ChangeColor(ColorUtil.FromHex(TopBgColors[index]));
			_bottomBgColorizer.ChangeColor(ColorUtil.FromHex(BottomBgColors[index]));

			_leftButtonBgColorizer.ChangeColor(ColorUtil.FromHex(TopBgColors[index]));
			_leftButtonShadowColorizer.ChangeColor(ColorUtil.FromHex(ShadowColors[index]));
			_rightButtonBgColorizer.ChangeColor(ColorUtil.FromHex(TopBgColors[index]));
			_rightButtonShadowColorizer.ChangeColor(ColorUtil.FromHex(ShadowColors[index]));
		}

		/// <summary>
		/// Slots are created once and reused on every area change, and the preview callback is
		/// attached only at creation. A bought pack unlocks every slot.
		/// </summary>
		void RefreshAnimals()
		{
			bool retVal = PurchasesModel.WasPackBought(null);
			List<int> unlocked = CollectiblesModel.GetUnlockedForArea(_currentArea);
			int index = (int)_currentArea;
			
			if (_animals == null)
			{
				_animals = new List<CollectionAnimalView>();
				
				for (int i = 0;i < ANIMALS_COUNT;i++)
				{
					CollectionAnimalView animal = ViewUtil
						.Instantinate<CollectionAnimalView>
							(
							GamePrefabPathes.CollectiblesScreen.Item,
							_animalsContainer,
							false
							);
					// Fills x = 4.48 × (i mod 5) and uses y = 0 for the first five slots, -4.89
					// after. For example, i = 7 lands at (8.96, -4.89).
					animal.transform.localPosition = new Vector3(X_OFFSET_PER_ITEM * (i % 5), i < 5 ? 0f : Y_OFFSET_PER_ITEM, 0f);
				    
					_animals.Add(animal);
					animal.SetPreviewCallback(OnPreviewClicked);
				}
			}

            for (int i = 0;i < _animals.Count;i++) 
			{
	            // Locked slots get the area's tint and send their click to the help popup.
	            if (retVal || unlocked.Contains(i))
				{
					_animals [i].SetUnlockedAnimal (_currentArea, i);
				}
				else
				{
					_animals [i].SetColors ( ColorUtil.FromHex (TopBgColors [index]), ColorUtil.FromHex (ItemBgColors [index]), ColorUtil.FromHex (ShadowColors [index]) );
					_animals [i].SetAnimal (_currentArea, i);
                    _animals[i].OnAnimalClicked = OnHelpClick;
                }
			}
		}

		/// <summary>
		/// With no preview, any progress other than -1 creates one at progress 0; the passed value
		/// itself is not applied. While a preview exists and is not fully opened, progress is
		/// forwarded. At exactly 1, the UI gets the preview's screenshot camera and preview mode,
		/// the arrows lock, and the Config-resolved animal name is stored for sharing. Once the
		/// preview is fully opened, later calls are ignored.
		/// </summary>
		private void OnPreviewClicked(Area area, int animal, float progress)
		{
			if (_preview != null)
			{
				if (!_preview.IsFullOpened)
				{
					if (progress == 1f)
                    {
                        _collectiblesMenuUI.SetScreenshotCamera(_preview.GetScreenshotCamera());
                        _collectiblesMenuUI.EnablePreviewMode(_preview);
						_arrowsLocked = true;
						string[] animalsNames = Config.GetAreaAnimals (area.ToString ());
						string animalName = animalsNames [animal];
                        animalName = Config.GetCorrectVOSoundName(animalName);
						_collectiblesMenuUI.SetCurrentAnimal(animalName);
					}
					_preview.SetOpenedProgress(progress);
				}
				return;
			}

			if (progress != -1f)
			{
				_preview = ViewUtil.Instantinate<CollectiblesPreview>(GamePrefabPathes.CollectiblesScreen.Preview, transform, false);
                _preview.SetAnimal(area, animal);
				_preview.SetOpenedProgress(0f);

				_preview.OnCloseClicked = () => { ClosePreview(); };
			}
		}
		#endregion

		#region Call Backes from UI.cs

		private void InitUIHandlers()
		{
			_collectiblesMenuUI.OnHomeClicked = OnHomeClicked;
			_collectiblesMenuUI.OnHelpClick = OnHelpClick;
		}

	    /// <summary>
	    /// The flag stops help popups from stacking until OnCollectiblesHelpClosed resets it.
	    /// </summary>
	    void OnHelpClick() {
			if ( !_collectiblesHelpShown ) {
				_collectiblesHelpShown = true;
			
				PopupSystem.Instance.Show(PopupType.CollectiblesHelp, null, OnCollectiblesHelpClosed);
                
                AnalyticsService.Log("CollectiblesItemHelp");
			}
		}

		void OnCollectiblesHelpClosed(object data) {
			_collectiblesHelpShown = false;
		}

		public void OnHomeClicked (Area currentArea)
		{
			Close();
		}

        private bool _arrowsLocked;

		/// <summary>
		/// Unlocks the arrows and drops the preview reference so the next slot click creates a new
		/// preview.
		/// </summary>
		private void ClosePreview()
		{
			_collectiblesMenuUI.EnableListMode();

			_arrowsLocked = false;
			if (_preview != null)
			{
				_preview.ClosePreview();
				_preview = null;
			}
		}

		#endregion

		/// <summary>
		/// Ignored while any popup is shown or a preview is open. Steps back one area, wrapping 0
		/// to 7. The area changes at once, but Refresh runs 0.5 s later through Invoke by method
		/// name, so renaming Refresh breaks this.
		/// </summary>
		private void OnLeftTouchedHandler(object data, float time, int touchesCount)
		{
			if (PopupSystem.Instance.PopupCount() > 0 || _arrowsLocked) return;

			int index = (int)_currentArea - 1;
			if (index < 0)
				index = 7;
			_currentArea = (Area)index;
			Invoke("Refresh", 0.5f);
		}

		/// <summary>
		/// Mirrors the left handler: steps forward one area, wrapping 7 to 0.
		/// </summary>
		private void OnRightTouchedHandler(object data, float time, int touchesCount)
		{
			if (PopupSystem.Instance.PopupCount() > 0 || _arrowsLocked) return;

			int index = (int)_currentArea + 1;
			if (index > 7)
				index = 0;
			_currentArea = (Area)index;
			Invoke("Refresh", 0.5f);
		}
	}
}
