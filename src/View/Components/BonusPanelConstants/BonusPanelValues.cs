using UnityEngine;

namespace Velterel.View.Components.BonusPanelConstants
{
	public static class BonusPanelValues
	{
		public static float Duration = 0.5f;

		public static int NumCircles = 5;

		public static float RadiusExternal = 0.9f;
		public static float RadiusInternal = 0.75f;
		public static float GapY = 0.3f;
		public static float ShadowOffsetY = -0.15f;
		public static Vector2 Offset = new Vector2(1.5f, 1.5f);

		public static Color ColorShadow = new Color(0f, 0f, 0f, 0.3f);
		public static Color ColorRing = new Color(1f, 1f, 1f, 1f);
		public static Color ColorCircle = new Color(0.85f, 0.85f, 0.85f, 1f);
		public static Color ColorFilling = new Color(1f, 0.73f, 0.25f, 1f);
	}
}
