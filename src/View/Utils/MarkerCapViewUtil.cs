/*
 * Builds a marker cap as one vertex-coloured mesh from a list of shapes: a shadow silhouette
 * shifted by shadowOffset, the body after it, a shine stroke, and a U-shaped band in the second
 * colour. All sizes come from the public static fields, so changing one reshapes the matching part
 * of every cap created afterwards.
 */
using Velterel.Constants;
using UnityEngine;

namespace Velterel.View.Utils
{
	public static class MarkerCapViewUtil
	{
		#region Public fields

		public static float Corner = 0.4f;
		public static float Corner2 = 0.08f;

		public static Color ColorBase = ColorUtil.FromHex("fee737", 255);
		public static Color ColorSecond = ColorUtil.FromHex("f4cc14", 255);
		public static Color ColorShine = ColorUtil.FromHex("fff5a1", 255);

		public static float Width = 1.74f;
		public static float Height = 1.96f;

		public static float HeightShine = 0.12f;
		public static float WidthShine = 0.98f;
		public static float YShine = 0.8f;
		public static float XShine = -0.5f;
		public static float CornerShine = 0.22f;

		public static float WidthAdd = 0.2f;
		public static float HeightAdd = 1.25f;
		public static float XAdd = -0.6f;
		public static float YAdd = 0.4f;
		public static float CornerAdd = 0.2f;

		public static float BottomXOffset = 0.4f;

		#endregion Public fields

		#region Public methods

		public static GameObject CreateMarkerCap(Vector3 shadowOffset)
		{
			var metaMesh = new MeshUtil.MetaMesh();

			// The shadow repeats the body outline offset by shadowOffset, plus an extra bar below
			// it, and is appended first so the body's triangles follow it in the mesh.
			MeshUtil.AddRoundedInTopRect(metaMesh, new Vector3(shadowOffset.x, shadowOffset.y + Corner2 / 2f), Width, Height - Corner2, Corner, Colors.ColorLightShadow);
			MeshUtil.AddLineHalfRounded(metaMesh, new Vector3(shadowOffset.x + Width / 2 - Corner2, shadowOffset.y - Height / 2 + Corner2 / 2f), 
				new Vector3(shadowOffset.x - Width / 2 + Corner2, shadowOffset.y - Height / 2 + Corner2 / 2f), Corner2, Colors.ColorLightShadow);
			MeshUtil.AddLineHalfRounded(metaMesh, new Vector3(shadowOffset.x + Width / 2 - BottomXOffset, shadowOffset.y - Height / 2 - HeightShine / 2f), 
				new Vector3(shadowOffset.x - Width / 2 + BottomXOffset, shadowOffset.y - Height / 2 - HeightShine / 2f), HeightShine, Colors.ColorLightShadow);

			// With the defaults the rect is placed at y 0.04 with height 1.88, and the bar below
			// sits at y -0.94 with thickness 0.08, spanning x -0.79 to 0.79.
			MeshUtil.AddRoundedInTopRect(metaMesh, new Vector3(0f, Corner2 / 2f), Width, Height - Corner2, Corner, ColorBase);
			MeshUtil.AddLineHalfRounded(metaMesh, new Vector3(Width / 2 - Corner2, -Height / 2 + Corner2 / 2f), 
				new Vector3(-Width / 2 + Corner2, -Height / 2 + Corner2 / 2f), Corner2, ColorBase);

			// The shine is a stroke from x -0.5 to 0.48 at y 0.8, capped by a half circle on the
			// left and bending down through an arc on the right.
			MeshUtil.AddLine(metaMesh, new Vector3(XShine, YShine), new Vector3(XShine + WidthShine, YShine), HeightShine, ColorShine);
			MeshUtil.AddCorner(metaMesh, new Vector3(XShine, YShine), 0f, 180f, HeightShine / 2f, 6, ColorShine);
			MeshUtil.AddArc(metaMesh, new Vector3(XShine + WidthShine, YShine - CornerShine), 
				45f, 90f, CornerShine, HeightShine, ColorShine);
			MeshUtil.AddCircle(metaMesh, new Vector2(XShine + WidthShine + CornerShine, YShine - CornerShine), 
				HeightShine / 2, ColorShine);

			// Two bars mirrored at x -0.6 and 0.6 run from y 0.4 down to -0.85 with rounded tops,
			// turn inward through arcs of radius 0.2, and are joined by a bar at y -1.05 from x
			// -0.4 to 0.4.
			MeshUtil.AddCorner(metaMesh, new Vector3(XAdd, YAdd), -90f, 90f, WidthAdd / 2f, 6, ColorSecond);
			MeshUtil.AddCorner(metaMesh, new Vector3(-XAdd, YAdd), -90f, 90f, WidthAdd / 2f, 6, ColorSecond);
			MeshUtil.AddLine(metaMesh, new Vector3(XAdd, YAdd), new Vector3(XAdd, YAdd - HeightAdd), WidthAdd, ColorSecond);
			MeshUtil.AddLine(metaMesh, new Vector3(-XAdd, YAdd), new Vector3(-XAdd, YAdd - HeightAdd), WidthAdd, ColorSecond);
			MeshUtil.AddArc(metaMesh, new Vector3(XAdd + CornerAdd, YAdd - HeightAdd), 180f, 270f, CornerAdd, WidthAdd, ColorSecond);
			MeshUtil.AddArc(metaMesh, new Vector3(-XAdd - CornerAdd, YAdd - HeightAdd), 270f, 360f, CornerAdd,
				WidthAdd, ColorSecond);
			MeshUtil.AddLine(metaMesh, new Vector3(XAdd + CornerAdd, YAdd - HeightAdd - CornerAdd), 
				new Vector3(-XAdd - CornerAdd, YAdd - HeightAdd - CornerAdd), WidthAdd, ColorSecond);

			var go = new GameObject("Marker cap");
			var mesh = MeshUtil.CreateMeshFrom(metaMesh);
			MeshUtil.ApplyMeshFor(mesh, go, Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial);
			return go;
		}

		#endregion Public methods
	}
}
