/*
 * Tints a mesh by multiplying its captured per-vertex base colors by one color. InitBaseColors
 * must be called first. It records the mesh's vertex colors, or white for every vertex when the
 * mesh has none, so multiplying by clear hides the mesh and multiplying by white restores it.
 */
using Velterel.Constants;
using UnityEngine;

namespace Velterel.View.Components
{
	[RequireComponent(typeof(MeshFilter))]
	public class MeshColorsChanger : MonoBehaviour
	{
		private Color[] _baseVerticesColors;
		private Mesh _mesh;

		public void InitBaseColors()
		{
			// MeshFilter.mesh gives this object its own mesh instance, so tinting it leaves any
			// shared mesh asset unchanged.
			_mesh = GetComponent<MeshFilter>().mesh;

			if (_mesh.colors.Length > 0)
			{
				_baseVerticesColors = _mesh.colors;
			}
			else
			{
				_baseVerticesColors = new Color[_mesh.vertices.Length];
				for (var i = 0; i < _baseVerticesColors.Length; i++)
				{
					_baseVerticesColors[i] = Color.white;
				}
			}
		}

		public void SetMultiplyColor(Color color)
		{
			Color[] newVerticesColors = new Color[_baseVerticesColors.Length];

			for (int i = 0; i < newVerticesColors.Length; i++)
			{
				newVerticesColors[i] = _baseVerticesColors[i] * color;
			}

			_mesh.colors = newVerticesColors;
		}
	}
}
