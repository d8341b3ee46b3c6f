namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects {
	//Position, skew (radians) and scale of a bone or slot
	public class DBTransform {
		public DBTransform () {
			ScaleX = ScaleY = 1f;
		}

		public float X {
			get;
			set;
		}

		public float Y {
			get;
			set;
		}

		public float SkewX {
			get;
			set;
		}

		public float SkewY {
			get;
			set;
		}

		public float ScaleX {
			get;
			set;
		}

		public float ScaleY {
			get;
			set;
		}
	}
}
