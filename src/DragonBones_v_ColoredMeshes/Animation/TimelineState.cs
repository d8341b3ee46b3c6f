using System;
using System.Collections.Generic;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation {
	//Plays one bone's timeline: the bone's pose at a time, as an offset from its origin
	public class TimelineState {
		private Bone _bone;
		private TransformTimeline _timeline;
		private int _frameIndex = -1;

		public TimelineState (Bone bone, TransformTimeline timeline) {
			_bone = bone;
			_timeline = timeline;
			Tween = new DBTransform();
			Tween.ScaleX = Tween.ScaleY = 0f;
		}

		public string Name {
			get {
				return _timeline.Name;
			}
		}

		public DBTransform Tween {
			get;
			private set;
		}

		public void Update (float time, bool isNewLoop, AnimationState animationState, Armature armature) {
			List<TransformFrame> frames = _timeline.Frames;
			int index = GetFrameIndex(frames, time);
			if (index < 0) {
				return;
			}

			TransformFrame frame = frames[index];
			if (index != _frameIndex || isNewLoop) {
				_frameIndex = index;
				if (animationState.DisplayControl) {
					_bone.arriveAtFrame(frame, this, animationState, false);
					foreach (Slot slot in armature.Slots) {
						if (slot.Parent == _bone) {
							slot.ChangeZOrderOffset(frame.ZOrder, armature.ZDepth, armature.Slots.Count);
						}
					}
				}
			}

			TransformFrame next = index + 1 < frames.Count ? frames[index + 1] : frame;
			float progress = 0f;
			if (next != frame && !float.IsNaN(frame.TweenEasing) && frame.Duration > 0f) {
				progress = GetEaseValue(Mathf.Clamp01((time - frame.Position) / frame.Duration), frame.TweenEasing);
			}

			DBTransform from = frame.Transform;
			DBTransform to = next.Transform;
			DBTransform origin = _bone.TransformOrigin;
			Tween.X = Mathf.Lerp(from.X, to.X, progress) - origin.X;
			Tween.Y = Mathf.Lerp(from.Y, to.Y, progress) - origin.Y;
			Tween.SkewX = NormalizeAngle(from.SkewX + NormalizeAngle(to.SkewX - from.SkewX) * progress - origin.SkewX);
			Tween.SkewY = NormalizeAngle(from.SkewY + NormalizeAngle(to.SkewY - from.SkewY) * progress - origin.SkewY);
			Tween.ScaleX = Mathf.Lerp(from.ScaleX, to.ScaleX, progress) - origin.ScaleX;
			Tween.ScaleY = Mathf.Lerp(from.ScaleY, to.ScaleY, progress) - origin.ScaleY;

			if (animationState.DisplayControl) {
				Color color = Color.Lerp(frame.Color, next.Color, progress);
				_bone.UpdateColor(color.a, color.r, color.g, color.b);
			}
		}

		//Index of the frame playing at the time (the last one once the time is past the end)
		internal static int GetFrameIndex (IReadOnlyList<Frame> frames, float time) {
			int index = -1;
			for (int i = 0; i < frames.Count && frames[i].Position <= time; i++) {
				index = i;
			}
			return index;
		}

		//DragonBones easing: (0, 1] eases out, [-1, 0) eases in, (1, 2] eases in and out
		private static float GetEaseValue (float value, float easing) {
			float valueEase = 0f;
			if (easing > 1f) {
				valueEase = 0.5f * (1f - Mathf.Cos(value * Mathf.PI)) - value;
				easing -= 1f;
			} else if (easing > 0f) {
				valueEase = Mathf.Sin(value * Mathf.PI * 0.5f) - value;
			} else if (easing < 0f) {
				valueEase = 1f - Mathf.Cos(value * Mathf.PI * 0.5f) - value;
				easing = -easing;
			}
			return valueEase * easing + value;
		}

		private static float NormalizeAngle (float angle) {
			return angle - (float)Math.Round(angle / (2f * Mathf.PI)) * 2f * Mathf.PI;
		}
	}
}
