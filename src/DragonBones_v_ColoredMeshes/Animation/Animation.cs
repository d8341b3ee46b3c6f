using System;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation {
	//Plays an armature's animations by name, fading between them, and poses its bones
	public class Animation {
		public const string SameLayerAndGroup = "sameLayerAndGroup";

		private Armature _armature;
		private List<AnimationState> _animationStates = new List<AnimationState>();
		private AnimationState _lastAnimationState;
		private bool _isPlaying;

		public Animation (Armature armature) {
			_armature = armature;
			AnimationDataList = new List<AnimationData>();
		}

		public List<AnimationData> AnimationDataList {
			private get;
			set;
		}

		//Called when the last played animation ends all its plays
		public Action OnComplete {
			get;
			set;
		}

		public bool IsPlaying {
			get {
				return _isPlaying && _lastAnimationState != null && !_lastAnimationState.IsComplete;
			}
		}

		//fadeInTime, duration: seconds, negative - as in the animation data; loopCount: 0 - endless, NaN - as in the data;
		//isRandomStartTime: starts from a random moment of the animation; defaultAnimationName: played when there's no animationName
		public void GotoAndPlay (string animationName, float fadeInTime = -1f, float duration = -1f, float loopCount = float.NaN,
			uint layer = 0, string group = null, string fadeOutMode = SameLayerAndGroup, bool displayControl = true,
			bool pauseFadeOut = true, bool pauseFadeIn = true, bool isRandomStartTime = false, string defaultAnimationName = "") {
			AnimationData data = AnimationDataList.Find(animation => animation.Name == animationName)
				?? AnimationDataList.Find(animation => animation.Name == defaultAnimationName);
			if (data == null) {
				return;
			}

			if (fadeInTime < 0f) {
				fadeInTime = data.FadeInTime;
			}

			bool hasStateToFadeFrom = false;
			foreach (AnimationState state in _animationStates) {
				if (state.Layer == layer && (fadeOutMode != SameLayerAndGroup || state.Group == group)) {
					state.FadeOut(fadeInTime, pauseFadeOut);
					hasStateToFadeFrom = true;
				}
			}

			_lastAnimationState = new AnimationState(_armature, data, layer, group, hasStateToFadeFrom ? fadeInTime : 0f, duration,
				float.IsNaN(loopCount) ? data.PlayTimes : (int)loopCount, displayControl, pauseFadeIn, isRandomStartTime);
			_animationStates.Add(_lastAnimationState);
			_isPlaying = true;
		}

		public void Stop () {
			_isPlaying = false;
		}

		public void AdvanceTime (float passedTime) {
			bool isLastCompleted = false;
			int count = _animationStates.Count;
			for (int i = 0; i < count; i++) {
				AnimationState state = _animationStates[i];
				if (state.AdvanceTime(passedTime) && state == _lastAnimationState) {
					isLastCompleted = true;
				}
			}
			_animationStates.RemoveAll(state => state.IsFadeOutComplete);

			UpdateBonesTweens();

			if (isLastCompleted && OnComplete != null) {
				OnComplete();
			}
		}

		//Each bone's offset is the weighted sum of the offsets that the playing and fading states give it
		private void UpdateBonesTweens () {
			foreach (Bone bone in _armature.Bones) {
				DBTransform tween = new DBTransform();
				tween.ScaleX = tween.ScaleY = 0f;

				foreach (AnimationState state in _animationStates) {
					int index = state.GetMixingTransform(bone.Name);
					if (index >= 0) {
						DBTransform stateTween = state.TimelineStates[index].Tween;
						tween.X += stateTween.X * state.Weight;
						tween.Y += stateTween.Y * state.Weight;
						tween.SkewX += stateTween.SkewX * state.Weight;
						tween.SkewY += stateTween.SkewY * state.Weight;
						tween.ScaleX += stateTween.ScaleX * state.Weight;
						tween.ScaleY += stateTween.ScaleY * state.Weight;
					}
				}

				bone.TransformTween = tween;
			}
		}
	}
}
