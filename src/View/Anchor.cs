using Velterel.Constants;
using UnityEngine;

namespace Velterel.View
{
	public class Anchor : MonoBehaviour
	{
		public enum Side
		{
			Left,
			Right
		}

		[SerializeField]
		private Side _side;
		[SerializeField]
		private float _offset;

		private void OnEnable()
		{
			float x = _side == Side.Left ? -ViewValues.ViewWidthHalf + _offset : ViewValues.ViewWidthHalf - _offset;
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
	}
}
