/*
 * Builds the vertex-coloured meshes of a drag guide: a filled start disc with an outer ring, a
 * ring for the end, and a row of chevron arrows between two points. CreateGuideArrows fills a
 * caller-owned list with the arrow meshes in order from start to end. AnimateGuideArrows later
 * recolours that same list by time, so a bright arrow runs along the row with a fading trail
 * behind it.
 */
using System.Collections.Generic;
using Velterel.Constants;
using UnityEngine;

namespace Velterel.View.Utils
{
	public static class GuideViewUtil
	{
		#region Public fields

		public static Color ColorViolet = ColorUtil.FromHex("7471a4", 255);

		public static float ArrowsGap = 0.8f;

		/// <summary>
		/// Chevron outline with its tip, point 0, at the bottom; the left wing uses points 1, 2, 3
		/// and 0, and the right wing adds points 4 and 5.
		/// </summary>
		public static Vector2[] ArrowPoints = { new Vector2(0f, -0.32f), new Vector2(-0.38f, 0.06f),
			new Vector2(-0.22f, 0.22f), new Vector2(0f, 0f), new Vector2(0.22f, 0.22f), new Vector2(0.38f, 0.06f) };

		public static float GuideAnimationSpeed = 10f;

		#endregion Public fields

		#region Public methods

		public static GameObject CreateGuideStart(float radiusIn, float radiusOut, Color colorIn, Color colorOut)
		{
			var groupGo = new GameObject("guide start");

			var metaMesh = new MeshUtil.MetaMesh();
			MeshUtil.AddCircle(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, radiusIn, colorIn, 0f, 32);
			MeshUtil.AddRing(metaMesh, radiusIn, radiusOut, colorOut, 32);
			var mesh = MeshUtil.CreateMeshFrom(metaMesh);
			MeshUtil.ApplyMeshFor(mesh, groupGo, Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial);
			return groupGo;
		}

		public static GameObject CreateGuideEnd(float radiusIn, float radiusOut, Color colorOut)
		{
			var groupGo = new GameObject("guide end");

			var metaMesh = new MeshUtil.MetaMesh();
			MeshUtil.AddRing(metaMesh, radiusIn, radiusOut, colorOut, 32);
			var mesh = MeshUtil.CreateMeshFrom(metaMesh);
			MeshUtil.ApplyMeshFor(mesh, groupGo, Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial);
			return groupGo;
		}

		public static void CreateGuideArrows(Vector2 start, Vector2 end, float scale, Transform container, 
			List<Mesh> arrowMeshes)
		{
			var guideSegment = end - start;
			// Vector2.Angle is unsigned, so the sign is taken from x to give the turn from up to
			// the segment; the chevron points down, hence the extra 180 degrees below.
			var angle = guideSegment.x < 0f ? Vector2.Angle(Vector2.up, guideSegment) : -Vector2.Angle(Vector2.up, guideSegment);
			// Example: a 4-unit segment with scale 1 and gap 0.8 gives 5 arrows at t = 1/6 to 5/6,
			// so none sits on either end; a segment shorter than one gap gives none.
			var count = (int)(guideSegment.magnitude / (ArrowsGap * scale));
			for (int i = 0; i < count; i++)
			{
				var position = Vector2.Lerp(start, end, (1 + i) * 1f / (count + 1));

				var arrowGo = new GameObject("arrow");
				arrowGo.transform.SetParent(container, false);
				arrowGo.transform.localPosition = position;
				arrowGo.transform.localRotation = Quaternion.Euler(0f, 0f, 180f + angle);

				var metaMesh = new MeshUtil.MetaMesh();
				MeshUtil.AddTetragon(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, 
					ArrowPoints[1] * scale, ArrowPoints[2] * scale,	ArrowPoints[3] * scale, ArrowPoints[0] * scale, ColorViolet);
				MeshUtil.AddTetragonTo(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, 
					ArrowPoints[4] * scale, ArrowPoints[5] * scale, ColorViolet);
				var mesh = MeshUtil.CreateMeshFrom(metaMesh);
				MeshUtil.ApplyMeshFor(mesh, arrowGo, Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial);
				arrowMeshes.Add(mesh);
			}
		}

		public static void AnimateGuideArrows(List<Mesh> arrowMeshes)
		{
			for (int i = 0; i < arrowMeshes.Count; i++)
			{
				// Subtracting 0.01 keeps the truncated index below Count; at speed 10 the lead
				// arrow moves ten places a second.
				var currentIndex = (int)Mathf.Repeat(GuideAnimationSpeed * Time.time, arrowMeshes.Count - 0.01f);
				var indexFromCurrent = i - currentIndex;
				indexFromCurrent = indexFromCurrent < 0 ? indexFromCurrent + arrowMeshes.Count : indexFromCurrent;
				// The distance behind the lead wraps around: with 5 arrows and lead 2, arrow 2
				// gets alpha 1, arrow 3 gets 0.8 and arrow 1 gets 0.2.
				var alpha = 1f - indexFromCurrent * 1f / arrowMeshes.Count;
				var colorToSet = new Color(ColorViolet.r, ColorViolet.g, ColorViolet.b, alpha);
				MeshUtil.ChangeVerticesColor(arrowMeshes[i], colorToSet);
			}
		}

		#endregion Public methods
	}
}
