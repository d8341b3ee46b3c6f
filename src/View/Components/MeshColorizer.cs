/*
 * Paints every vertex of the object's mesh in one color, and remembers the last color set. It does
 * this on Awake when the inspector flag is on, or whenever ChangeColor is called.
 */
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Components
{
	[RequireComponent(typeof(MeshFilter))]
	public class MeshColorizer : MonoBehaviour
	{
		[SerializeField] private Color _color;
		private MeshFilter _meshFilter;

		[SerializeField] private bool _applyColorOnAwake = true;
		
		private MeshFilter MeshFilter
		{
			get
			{
				// The filter is fetched on first use and then cached.
				_meshFilter = _meshFilter ?? gameObject.GetComponent<MeshFilter>();
				return _meshFilter;
			}
		}

		public void ChangeColor(Color color)
		{
			_color = color;
			MeshUtil.ChangeVerticesColor(MeshFilter.mesh, color);
		}

		private void Awake()
		{
			if(_applyColorOnAwake)
				ChangeColor(_color);
		}
	}
}
