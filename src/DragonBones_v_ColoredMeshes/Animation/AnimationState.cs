using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation {
	//One play of an animation: its time, loops, fade weight and the states of its bone timelines
	public class AnimationState {
		private Armature _armature;
		private float _time;
		private float _timeScale;
		private int _playTimes;
		private int _loop;
		private int _frameIndex = -1;
		private bool _displayControl;
		private bool _pauseFadeIn;
		private bool _pauseFadeOut;
		private bool _isFadingOut;
		private float _fadeTime;
		private float _fadeTotalTime;
		private float _fadeOutStartWeight;

		public AnimationState (Armature armature, AnimationData data, uint layer, string group, float fadeInTime, float duration,
			int playTimes, bool displayControl, bool pauseFadeIn, bool isRandomStartTime) {
			_armature = armature;
			Data = data;
			Layer = layer;
			Group = group;
			_fadeTotalTime = fadeInTime;
			_timeScale = duration > 0f && data.Duration > 0f ? data.Duration / duration : 1f;
			_playTimes = playTimes;
			_displayControl = displayControl;
			_pauseFadeIn = pauseFadeIn;
			_time = isRandomStartTime ? UnityEngine.Random.Range(0f, data.Duration) : 0f;
			Weight = fadeInTime > 0f ? 0f : 1f;

			TimelineStates = new List<TimelineState>();
			foreach (TransformTimeline timeline in data.Timelines) {
				Bone bone = armature.GetBone(timeline.Name);
				if (bone != null) {
					TimelineStates.Add(new TimelineState(bone, timeline));
				}
			}
		}

		public AnimationData Data {
			get;
			private set;
		}

		public uint Layer {
			get;
			private set;
		}

		public string Group {
			get;
			private set;
		}

		public List<TimelineState> TimelineStates {
			get;
			private set;
		}

		//Share of this state in the bones' pose while fading
		public float Weight {
			get;
			private set;
		}

		public bool IsComplete {
			get;
			private set;
		}

		public bool IsPlaying {
			get {
				return !IsComplete && !_isFadingOut;
			}
		}

		//Whether this state shows its frames (visibility, colours, actions)
		public bool DisplayControl {
			get {
				return _displayControl && !_isFadingOut;
			}
		}

		public bool IsFadeOutComplete {
			get {
				return _isFadingOut && Weight <= 0f;
			}
		}

		//Index of the timeline state that moves the bone, -1 when this animation does not move it
		public int GetMixingTransform (string timelineName) {
			for (int i = 0; i < TimelineStates.Count; i++) {
				if (TimelineStates[i].Name == timelineName) {
					return i;
				}
			}
			return -1;
		}

		public void FadeOut (float fadeOutTime, bool pauseFadeOut) {
			_isFadingOut = true;
			_pauseFadeOut = pauseFadeOut;
			_fadeOutStartWeight = Weight;
			_fadeTime = 0f;
			_fadeTotalTime = fadeOutTime;
			if (fadeOutTime <= 0f) {
				Weight = 0f;
			}
		}

		//Returns true when the last play ends in this step
		public bool AdvanceTime (float passedTime) {
			_fadeTime += passedTime;
			float fadeProgress = _fadeTotalTime > 0f ? UnityEngine.Mathf.Clamp01(_fadeTime / _fadeTotalTime) : 1f;
			Weight = _isFadingOut ? _fadeOutStartWeight * (1f - fadeProgress) : fadeProgress;

			bool isPaused = IsComplete || (_isFadingOut ? _pauseFadeOut : _pauseFadeIn && Weight < 1f);
			bool isCompleted = false;
			if (!isPaused) {
				_time += passedTime * _timeScale;
				if (_playTimes > 0 && _time >= Data.Duration * _playTimes) {
					_time = Data.Duration * _playTimes;
					IsComplete = isCompleted = true;
				}
			}

			int loop = Data.Duration > 0f ? (int)(_time / Data.Duration) : 0;
			float loopTime = Data.Duration > 0f ? _time - loop * Data.Duration : 0f;
			if (IsComplete) {
				loop = _playTimes - 1;
				loopTime = Data.Duration;
			}
			bool isNewLoop = loop != _loop;
			_loop = loop;

			foreach (TimelineState timelineState in TimelineStates) {
				timelineState.Update(loopTime, isNewLoop, this, _armature);
			}

			int frameIndex = TimelineState.GetFrameIndex(Data.Frames, loopTime);
			if (frameIndex >= 0 && (frameIndex != _frameIndex || isNewLoop)) {
				_frameIndex = frameIndex;
				_armature.ArriveAtFrame(Data.Frames[frameIndex], null, this, false);
			}

			return isCompleted;
		}
	}
}
