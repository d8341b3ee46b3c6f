using System;
using DG.Tweening;
using Velterel.Constants;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View
{
	public class CollectionAnimalView : MonoBehaviour
	{
		private const float PreviewOpeningTime = 0.3f;

		[SerializeField]
		private MeshColorizer _bgColorizer;
		[SerializeField]
		private MeshColorizer _itemColorizer;
		[SerializeField]
		private MeshColorizer _shadowColorizer;
		[SerializeField]
		private MeshFilter _animalMeshFilter;
		[SerializeField]
		private TouchDispatcher _touchDispatcher;

		public Action OnAnimalClicked;

		private Action<Area, int, float> _onPreview;
		private Area _area;
		private int _animalIndex;
		private bool _unlocked;
		private Color _shadowColor = Color.black;

		public void SetPreviewCallback(Action<Area, int, float> onPreview)
		{
			_onPreview = onPreview;
		}

		public void SetColors(Color bgColor, Color itemColor, Color shadowColor)
		{
			_bgColorizer.ChangeColor(bgColor);
			_itemColorizer.ChangeColor(itemColor);
			_shadowColorizer.ChangeColor(shadowColor);
			_shadowColor = shadowColor;
		}

		public void SetAnimal(Area area, int animalIndex)
		{
			ShowAnimal(area, animalIndex, false);
			MeshUtil.ChangeVerticesColor(_animalMeshFilter.mesh, _shadowColor);
		}

		public void SetUnlockedAnimal(Area area, int animalIndex)
		{
			ShowAnimal(area, animalIndex, true);
		}

		public void Clear()
		{
			_touchDispatcher.OnTouchUp = null;
			_onPreview = null;
			OnAnimalClicked = null;
		}

		private void ShowAnimal(Area area, int animalIndex, bool unlocked)
		{
			_area = area;
			_animalIndex = animalIndex;
			_unlocked = unlocked;

			string animalName = Config.GetAreaAnimals(area.ToString())[animalIndex];
			_animalMeshFilter.mesh = Resources.Load<Mesh>("Meshes/Collectibles/" + area.ToString() + "/AnimalUnlocked" + animalName);
			_touchDispatcher.OnTouchUp = OnTouchUp;
		}

		private void OnTouchUp(object data)
		{
			if (!_unlocked)
			{
				if (OnAnimalClicked != null)
				{
					OnAnimalClicked();
				}
				return;
			}

			if (_onPreview == null)
			{
				return;
			}

			float progress = 0f;
			_onPreview(_area, _animalIndex, progress);
			DOTween.To(() => progress, x => progress = x, 1f, PreviewOpeningTime)
				.OnUpdate(() => SendPreviewProgress(progress))
				.OnComplete(() => SendPreviewProgress(1f));
		}

		private void SendPreviewProgress(float progress)
		{
			if (_onPreview != null)
			{
				_onPreview(_area, _animalIndex, progress);
			}
		}
	}
}
