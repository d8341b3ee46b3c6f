/*
 * Builds the bonus panel's column of circles under a root transform and records what it creates in
 * caller-supplied lists, which the fader and filler later drive. Each circle gets a holder with
 * shadow, ring and inner-circle meshes stacked by z, an optional filling and prize, and a shine.
 * Every created mesh or icon starts fully transparent, so nothing shows until a fade raises alpha.
 */
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials;
using Velterel.Constants;
using Velterel.View.Components.BonusPanelConstants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Components.BonusPanelManagers
{
	public class ItemsCreator
	{
		private List<Mesh> _shadowMeshes;
		private List<Mesh> _ringMeshes;
		private List<Mesh> _introCircleMeshes;

		private List<Mesh> _fillingMeshes;
		/// <summary>
		/// Holders of circles that received a filling. Each one is appended together with its
		/// filling mesh, so this list stays index-aligned with _fillingMeshes.
		/// </summary>
		private List<Transform> _fillingTransforms;

		private List<MeshColorsChanger> _shineMeshColorsChangers;
		private List<MeshColorsChanger> _prizeMeshColorsChangers;

		private int _filledCircle;
		private Transform _transformRoot;

		public ItemsCreator(List<Mesh> shadowMeshes, List<Mesh> ringMeshes, List<Mesh> introCircleMeshes, List<Mesh> fillingMeshes,
		                      List<Transform> fillingTransforms,
		                      List<MeshColorsChanger> shineMeshColorsChangers, List<MeshColorsChanger> prizeMeshColorsChangers)
		{
			_shadowMeshes = shadowMeshes;
			_ringMeshes = ringMeshes;
			_introCircleMeshes = introCircleMeshes;

			_fillingMeshes = fillingMeshes;
			_fillingTransforms = fillingTransforms;

			_shineMeshColorsChangers = shineMeshColorsChangers;
			_prizeMeshColorsChangers = prizeMeshColorsChangers;
		}

		/// <summary>
		/// Circles at index filledCircle and above get a filling. That circle's filling starts at
		/// progress 0, and those after it start at 1.
		/// </summary>
		public void CreateItems(int filledCircle, Transform transformRoot)
		{
			_filledCircle = filledCircle;
			_transformRoot = transformRoot;

			CreateCircles();
		}

		private void CreateCircles()
		{
			for (int i = 0; i < BonusPanelValues.NumCircles; i++)
			{
				// All circles share one x and step down from the top by one external diameter plus
				// GapY. For example, with RadiusExternal 1 and GapY 0.5, each circle sits 2.5
				// units below the previous one.
				float posX = ViewValues.ViewWidthHalf - BonusPanelValues.Offset.x;
				float posY = ViewValues.ViewHeightHalf - BonusPanelValues.Offset.y -
				             i * (2 * BonusPanelValues.RadiusExternal + BonusPanelValues.GapY);

				// Trace with three circles and filledCircle 1: circle 0 has the prize and no
				// filling, circle 1 has filling at 0, and circle 2 has filling at 1.
				bool hasPrize = i == 0;
				bool hasFilling = i >= _filledCircle;
				float fillingProgress = i <= _filledCircle ? 0 : 1;

				CreateCircle(posX, posY, hasPrize, hasFilling, fillingProgress);
			}
		}

		private void CreateCircle(float x, float y, bool hasPrize, bool hasFilling, float fillingProgress)
		{
			GameObject go = new GameObject();
			go.name = "Circle";

			Transform holder = go.transform;

			// Parenting keeps local values, but the holder is then placed by world position, so x
			// and y are world coordinates.
			holder.SetParent(_transformRoot, false);
			holder.position = new Vector3(x, y, 0);

			AddShadow(holder);
			AddRing(holder);
			AddIntroCircle(holder);

			if (hasFilling)
			{
				AddFilling(holder, fillingProgress);
				_fillingTransforms.Add(holder);
			}

			if (hasPrize)
			{
				AddPrize(holder);
			}

			AddShine(holder);
		}

		private void AddShadow(Transform parent)
		{
			// Layers are ordered by local z: shadow at -1, ring at -2, inner circle at -3, filling
			// at -4, prize at -5 and shine at -6.
			AddSubCircle(BonusPanelValues.RadiusExternal, parent,
			             new Vector3(0, BonusPanelValues.ShadowOffsetY, -1), _shadowMeshes);
		}

		private void AddRing(Transform parent)
		{
			AddSubCircle(BonusPanelValues.RadiusExternal, parent, new Vector3(0, 0, -2), _ringMeshes);
		}

		private void AddIntroCircle(Transform parent)
		{
			AddSubCircle(BonusPanelValues.RadiusInternal, parent, new Vector3(0, 0, -3), _introCircleMeshes);
		}

		private void AddFilling(Transform parent, float fillingProgress)
		{
			AddSubCircle(BonusPanelValues.RadiusInternal, parent, new Vector3(0, 0, -4), _fillingMeshes);
			// The mesh just appended by AddSubCircle is the list's last entry, and here it is set
			// to the requested progress.
			MeshUtil.FlipVerticalCircleVertices(_fillingMeshes[_fillingMeshes.Count - 1],
			                                    BonusPanelValues.RadiusInternal, fillingProgress, true);
		}

		private void AddSubCircle(float radius, Transform parent, Vector3 localPosition,
		                          List<Mesh> meshes)
		{
			Mesh mesh = MeshUtil.CreateCircleMesh(radius, 32);
			CreateCircleWith(mesh, parent, localPosition);
			meshes.Add(mesh);
		}

		private void CreateCircleWith(Mesh mesh, Transform parent, Vector3 localPosition)
		{
			GameObject go = new GameObject();
			go.transform.SetParent(parent, false);
			go.transform.localPosition = localPosition;

			var renderer = go.AddComponent<MeshRenderer>();
			go.AddComponent<MeshFilter>().mesh = mesh;
			renderer.sharedMaterial = CustomMaterials.OnlyVerticesColorMaterial;

			// The mesh starts transparent, and it stays hidden until a fade writes visible colors.
			MeshUtil.ChangeVerticesColor(mesh, Color.clear);
		}

		private void AddPrize(Transform parent)
		{
			GameObject goIcon = ViewUtil.CreateSimpleMesh("Prize", TexturePathes.Common.Gift, parent);
			goIcon.transform.localPosition = new Vector3(0, 0, -5);
			goIcon.transform.localScale = new Vector3(0.5f, 0.5f, 1);

			// InitBaseColors must run before SetMultiplyColor, which reads the captured base
			// colors. Multiplying by clear hides the icon until it is faded in.
			_prizeMeshColorsChangers.Add(goIcon.AddComponent<MeshColorsChanger>());
			_prizeMeshColorsChangers[_prizeMeshColorsChangers.Count - 1].InitBaseColors();
			_prizeMeshColorsChangers[_prizeMeshColorsChangers.Count - 1].SetMultiplyColor(Color.clear);
		}

		private void AddShine(Transform parent)
		{
			GameObject goShine = ViewUtil.CreateSimpleMesh("Shine", MeshPathes.BonusPanel.Shine, parent);
			goShine.transform.localPosition = new Vector3(0.3f, 0.3f, -6f);

			_shineMeshColorsChangers.Add(goShine.AddComponent<MeshColorsChanger>());
			_shineMeshColorsChangers[_shineMeshColorsChangers.Count - 1].InitBaseColors();
			_shineMeshColorsChangers[_shineMeshColorsChangers.Count - 1].SetMultiplyColor(Color.clear);
		}
	}
}
