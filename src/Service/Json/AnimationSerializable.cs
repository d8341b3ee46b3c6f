using System;

namespace Velterel.Service.Json {
	//Skeleton file of a bone animation (DragonBones 2.3 data format) as stored; field names are the file's keys
	[Serializable]
	public class AnimationSerializable {
		public string name;
		public float frameRate = 24f;
		public ArmatureInfo[] armature;

		[Serializable]
		public class ArmatureInfo {
			public string name;
			public BoneInfo[] bone;
			public SkinInfo[] skin;
			public AnimationInfo[] animation;
		}

		[Serializable]
		public class BoneInfo {
			public string name;
			public string parent;
			public TransformInfo transform;
		}

		[Serializable]
		public class SkinInfo {
			public string name;
			public SlotInfo[] slot;
		}

		[Serializable]
		public class SlotInfo {
			public string name;
			public string parent;
			public int z;
			public DisplayInfo[] display;
		}

		[Serializable]
		public class DisplayInfo {
			public string name;
			public string type;
			public TransformInfo transform;
		}

		[Serializable]
		public class TransformInfo {
			public float x;
			public float y;
			public float skX;
			public float skY;
			public float scX = 1f;
			public float scY = 1f;
			public float pX;
			public float pY;
		}

		[Serializable]
		public class AnimationInfo {
			public string name;
			public float fadeInTime;
			public float duration;
			public int loop = 1;
			public FrameInfo[] frame;
			public TimelineInfo[] timeline;
		}

		[Serializable]
		public class TimelineInfo {
			public string name;
			public FrameInfo[] frame;
		}

		[Serializable]
		public class FrameInfo {
			public float duration;
			public float tweenEasing = float.NaN;
			public string action;
			public int hide;
			public int z;
			public TransformInfo transform;
			public ColorInfo colorTransform;
		}

		[Serializable]
		public class ColorInfo {
			public float aM = 100f;
			public float rM = 100f;
			public float gM = 100f;
			public float bM = 100f;
		}
	}
}
