/*
 * Holds fixed main-menu spawn positions for five dog animals, spaced along x with depth rising by
 * 3 per dog; the fields are static but writable.
 */
using UnityEngine;

namespace Velterel.View.MainMenuConstants
{	
	public static class MainMenuValues
	{	
		// Animals:
		public static Vector3 BlueDogPosition = new Vector3(4.0f,-3.97f,0.0f);
		public static Vector3 BrownDogPosition = new Vector3(13.0f,-3.68f,3.0f);
		public static Vector3 OrangeDogPosition = new Vector3(24.0f,-3.8f,6.0f);
		public static Vector3 WhiteDogPosition = new Vector3(34.0f,-3.6f,9.0f);
		public static Vector3 YellowDogPosition = new Vector3(45.0f,-3.9f,12.0f);
	}
}
