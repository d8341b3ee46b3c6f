using System;
using System.Collections.Generic;
using Velterel.View.Components.BonusPanelManagers;
using UnityEngine;

namespace Velterel.View.Components
{
	public class BonusPanel : MonoBehaviour
	{
		[SerializeField] private ParticleSystem _particleSystemInternal;
		[SerializeField] private ParticleSystem _particleSystemExternal;

		public Action OnFinished;

		private List<Mesh> _shadowMeshes = new List<Mesh>();
		private List<Mesh> _ringMeshes = new List<Mesh>();
		private List<Mesh> _introCircleMeshes = new List<Mesh>();
		private List<Mesh> _fillingMeshes = new List<Mesh>();
		private List<Transform> _fillingTransforms = new List<Transform>();
		private List<MeshColorsChanger> _shineMeshColorsChangers = new List<MeshColorsChanger>();
		private List<MeshColorsChanger> _prizeMeshColorsChangers = new List<MeshColorsChanger>();

		private FaderFromAlpha _fader;

		public void FadeIn(int filledCircle)
		{
			new ItemsCreator(_shadowMeshes, _ringMeshes, _introCircleMeshes, _fillingMeshes, _fillingTransforms,
				_shineMeshColorsChangers, _prizeMeshColorsChangers).CreateItems(filledCircle, transform);

			_fader = new FaderFromAlpha(_shadowMeshes, _ringMeshes, _introCircleMeshes, _fillingMeshes,
				_shineMeshColorsChangers, _prizeMeshColorsChangers);
			_fader.Fade(this, 0, 0, 1, () => { });
		}

		public void Play(bool useExternalParticles)
		{
			// the circle being filled now is the first one that got a filling
			if (_fillingMeshes.Count == 0)
			{
				Finish();
				return;
			}

			new Filler(_particleSystemInternal, _particleSystemExternal)
				.Fill(this, useExternalParticles, _fillingTransforms[0], _fillingMeshes[0], Finish);
		}

		public void FadeOutAndDestory(float delay)
		{
			_fader.Fade(this, delay, 1, 0, () => Destroy(gameObject));
		}

		private void Finish()
		{
			if (OnFinished != null)
			{
				OnFinished();
			}
		}
	}
}
