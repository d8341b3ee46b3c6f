using System.Collections.Generic;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects {
	public class AnimationData {
		public AnimationData (string name, float duration, float fadeInTime, int playTimes) {
			Name = name;
			Duration = duration;
			FadeInTime = fadeInTime;
			PlayTimes = playTimes;
			Frames = new List<Frame>();
			Timelines = new List<TransformTimeline>();
		}

		public string Name {
			get;
			private set;
		}

		//Seconds
		public float Duration {
			get;
			private set;
		}

		public float FadeInTime {
			get;
			private set;
		}

		//0 - endless
		public int PlayTimes {
			get;
			private set;
		}

		//Armature's own frames (actions)
		public List<Frame> Frames {
			get;
			private set;
		}

		public List<TransformTimeline> Timelines {
			get;
			private set;
		}
	}

	//Frames of one bone in an animation
	public class TransformTimeline {
		public TransformTimeline (string name) {
			Name = name;
			Frames = new List<TransformFrame>();
		}

		public string Name {
			get;
			private set;
		}

		public List<TransformFrame> Frames {
			get;
			private set;
		}
	}
}
