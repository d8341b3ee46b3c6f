using System.Collections.Generic;
using Velterel.Service.Json;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects {
	public class SkeletonData {
		public SkeletonData (string name) {
			Name = name;
			Armatures = new List<ArmatureData>();
		}

		public string Name {
			get;
			private set;
		}

		public List<ArmatureData> Armatures {
			get;
			private set;
		}

		public ArmatureData GetArmatureData (string armatureName) {
			return Armatures.Find(armature => armature.Info.name == armatureName);
		}
	}

	//Bones and skins of an armature as stored, with its parsed animations
	public class ArmatureData {
		public ArmatureData (AnimationSerializable.ArmatureInfo info, List<AnimationData> animations) {
			Info = info;
			Animations = animations;
		}

		public AnimationSerializable.ArmatureInfo Info {
			get;
			private set;
		}

		public List<AnimationData> Animations {
			get;
			private set;
		}
	}
}
