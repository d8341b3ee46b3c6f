using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects {
	//Key frame of an animation: starts at Position and lasts Duration (seconds)
	public class Frame {
		public Frame (float position, float duration, string action) {
			Position = position;
			Duration = duration;
			Action = string.IsNullOrEmpty(action) ? null : action;
		}

		public float Position {
			get;
			private set;
		}

		public float Duration {
			get;
			private set;
		}

		//Name of the animation to play when the frame is reached
		public string Action {
			get;
			private set;
		}
	}

	//Key frame of a bone timeline
	public class TransformFrame : Frame {
		public TransformFrame (float position, float duration, string action, float tweenEasing,
			DBTransform transform, bool visible, int zOrder, Color color) : base(position, duration, action) {
			TweenEasing = tweenEasing;
			Transform = transform;
			Visible = visible;
			ZOrder = zOrder;
			Color = color;
		}

		//NaN: no tween to the next frame, 0: linear, other values: eased
		public float TweenEasing {
			get;
			private set;
		}

		public DBTransform Transform {
			get;
			private set;
		}

		public bool Visible {
			get;
			private set;
		}

		//Offset of the bone's slots in the draw order
		public int ZOrder {
			get;
			private set;
		}

		public Color Color {
			get;
			private set;
		}
	}
}
