using UnityEngine;

namespace Velterel.View.Utils
{
	public static class RectTransformUtil
	{
		public static RectTransform rect(this Transform transform)
		{
			return (RectTransform)transform;
		}
	}
}
