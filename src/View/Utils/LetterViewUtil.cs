/*
 * Turns a letter's source mesh into outline geometry, using index ranges that mark each closed
 * ring or hole in its vertex array. AddContour and CreateLetterContour draw each range as a solid
 * closed polyline into one mesh. CreateDashedLinesFor makes one child object per range, where
 * AddDashedLine walks the loop with GetNextDashedPoint, alternating dash and gap lengths.
 */
using System.Collections.Generic;
using Velterel.Constants;
using UnityEngine;

namespace Velterel.View.Utils
{
	public static class LetterViewUtil
	{
		#region Public methods

		public static void AddContour(MeshUtil.MetaMesh metaMesh, Mesh mesh, NumberMeshValues.RingsHolesData ringsHolesData, Color color, 
			float thick, float scale)
		{
			ringsHolesData.Rings.ForEach(indexes => { AddRingOrHole(metaMesh, mesh, indexes, color, thick, scale);});
			ringsHolesData.Holes.ForEach(indexes => { AddRingOrHole(metaMesh, mesh, indexes, color, thick, scale);});
		}

		public static GameObject CreateDashedLinesFor(Mesh mesh, NumberMeshValues.RingsHolesData ringsHolesData, Color color, float dashThick,
			float dashLong, float dashGap, float scale)
		{
			var go = new GameObject("Dashed Lines");
			ringsHolesData.Rings.ForEach(indexes =>
			{
				AddDashedLine(go, mesh, indexes, color, dashThick, dashLong, dashGap, scale);
			});
			ringsHolesData.Holes.ForEach(indexes =>
			{
				AddDashedLine(go, mesh, indexes, color, dashThick, dashLong, dashGap, scale);
			});
			return go;
		}

		public static GameObject CreateLetterContour(char letter, NumberMeshValues.Font font, Color color, float thick, float scale)
		{
			var mesh = MeshUtil.LoadLetterMesh(letter, font);
			var resultMesh = new Mesh();

			var metaMesh = new MeshUtil.MetaMesh();
			var ringsHolesData = NumberMeshValues.GetRingsHolesDataFor(letter, font);
			AddContour(metaMesh, mesh, ringsHolesData, color, thick, scale);

			// Prepare mesh
			MeshUtil.ApplyFor(resultMesh, metaMesh);

			var go = new GameObject(letter + " Contour");
			MeshUtil.ApplyMeshFor(resultMesh, go, Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial);

			return go;
		}

		#endregion Public methods

		#region Private methods

		private static void AddRingOrHole(MeshUtil.MetaMesh metaMesh, Mesh mesh, NumberMeshValues.Indexes indexes, 
			Color color, float thick, float scale)
		{
			// With StartIndex 4 and EndIndex 7 this draws 4-5, 5-6 and 6-7, and the call after the
			// loop closes 7 back to 4.
			for (int i = indexes.StartIndex + 1; i <= indexes.EndIndex; i++)
			{
				MeshUtil.AddLine(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, scale * mesh.vertices[i - 1], 
					scale * mesh.vertices[i], thick, color, true, 8);
			}
			MeshUtil.AddLine(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, scale * mesh.vertices[indexes.EndIndex], 
				scale * mesh.vertices[indexes.StartIndex], thick, color, true, 8);
		}

		private static void AddDashedLine(GameObject go, Mesh mesh, NumberMeshValues.Indexes indexes, Color color, float dashThick, 
			float dashLong, float dashGap, float scale)
		{
			// Copies the range so that index 0 of the list is StartIndex, which is both the origin
			// and the end of the dash walk.
			var vertices = new List<Vector3>();
			for (int i = indexes.StartIndex; i <= indexes.EndIndex; i++)
			{
				vertices.Add(mesh.vertices[i] * scale);
			}

			var metaMesh = new MeshUtil.MetaMesh();

			var start = vertices[0];
			Vector3 end;
			var startIndex = 0;
			int endIndex;
			var endOfDashed = false;
			// Each pass lays a dashLong dash, then skips dashGap; endOfDashed is set when the
			// remaining path is shorter than a gap, leaving that stretch blank.
			while (GetNextDashedPoint(vertices, start, startIndex, dashLong, out endIndex, out end))
			{
				// Add dash
				MeshUtil.AddLine(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, start, end, dashThick, color);
				start = end;
				startIndex = endIndex;

				// Try add gap
				if (GetNextDashedPoint(vertices, start, startIndex, dashGap, out endIndex, out end))
				{
					start = end;
					startIndex = endIndex;
				}
				else
				{
					endOfDashed = true;
				}
			}

			// Check end of the line
			if (!endOfDashed)
			{
				// Otherwise the walk stopped mid-dash, so a final line runs straight from the last
				// point back to vertex 0.
				MeshUtil.AddLine(metaMesh.Vertices, metaMesh.Triangles, metaMesh.Colors, start, vertices[0], dashThick, color);
			}

			// Prepare mesh
			var dashedLineMesh = MeshUtil.CreateMeshFrom(metaMesh);

			var childGo = new GameObject("Dashed Line");
			MeshUtil.ApplyMeshFor(dashedLineMesh, childGo, Biz.cylaVik.DragonBones_v_ColoredMeshes.Materials.CustomMaterials.OnlyVerticesColorMaterial);
			childGo.transform.SetParent(go.transform, false);
		}

		/// <summary>
		/// Walks delta along the loop from start, which may lie mid-segment; on success end is the
		/// reached point and endIndex is the vertex that starts its segment. Example: square (0,0),
		/// (2,0), (2,2), (0,2) from (0,0) with delta 3 gives end (2,1) and endIndex 1. It returns
		/// false when the closing segment back to vertex 0 is too short, and at once when delta is
		/// not positive.
		/// </summary>
		private static bool GetNextDashedPoint(List<Vector3> vertices, Vector3 start, int startIndex, 
			float delta, out int endIndex, out Vector3 end)
		{
			endIndex = startIndex;
			end = start;
			var restDelta = delta;
			var currentIndex = startIndex;
			var currentPosition = start;
			while (restDelta > 0f)
			{
				var nextIndex = currentIndex < vertices.Count - 1 ? currentIndex + 1 : 0;
				var nextPosition = vertices[nextIndex];
				var segment = nextPosition - currentPosition;
				if (segment.magnitude >= restDelta)
				{
					endIndex = currentIndex;
					end = currentPosition + segment.normalized * restDelta;
					return true;
				}
				if (nextIndex == 0)
				{
					return false;
				}
				restDelta -= segment.magnitude;
				currentIndex++;
				currentPosition = vertices[currentIndex];
			}
			return false;
		}

		#endregion Private methods
	}
}
