/*
 * Holds version constants and a global fade-mode flag that MeshSlotDisplay reads at construction,
 * so the flag must be switched on before displays are built for them to get mask layers.
 */
namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Core {
	public static class DragonBones {
		public const string DATA_VERSION = "2.3";
		public const string VERSION = "2.4";
		public const int VERSION_NUMBER = 2400;

        private static bool _isCreateFadeArmatureMode = false;

        public static bool IsCreateFadeArmatureMode {
            get { return _isCreateFadeArmatureMode; }
        }

		public static void MarkCreateFadeArmatureModeOn(){
			_isCreateFadeArmatureMode = true;
		}
		
		public static void MarkCreateFadeArmatureModeOff(){
			_isCreateFadeArmatureMode = false;
		}
	}
}
