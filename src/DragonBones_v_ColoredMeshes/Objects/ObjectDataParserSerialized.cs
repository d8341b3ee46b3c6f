using System;
using System.Collections.Generic;
using UnityEngine;
using Velterel.Service.Json;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects {
	public static class ObjectDataParserSerialized {
		public static SkeletonData ParseSkeletonData (AnimationSerializable rawData) {
			if (rawData == null) {
				return null;
			}

			SkeletonData skeletonData = new SkeletonData(rawData.name);
			foreach (AnimationSerializable.ArmatureInfo armatureInfo in rawData.armature) {
				List<AnimationData> animations = new List<AnimationData>();
				foreach (AnimationSerializable.AnimationInfo animationInfo in armatureInfo.animation) {
					animations.Add(ParseAnimationData(animationInfo, rawData.frameRate));
				}
				skeletonData.Armatures.Add(new ArmatureData(armatureInfo, animations));
			}

			return skeletonData;
		}

		public static DBTransform ParseTransform (AnimationSerializable.TransformInfo info) {
			DBTransform transform = new DBTransform();
			transform.X = info.x;
			transform.Y = info.y;
			transform.SkewX = info.skX * Mathf.Deg2Rad;
			transform.SkewY = info.skY * Mathf.Deg2Rad;
			transform.ScaleX = info.scX;
			transform.ScaleY = info.scY;
			return transform;
		}

		private static AnimationData ParseAnimationData (AnimationSerializable.AnimationInfo info, float frameRate) {
			AnimationData animationData = new AnimationData(info.name, info.duration / frameRate, info.fadeInTime, info.loop);

			ParseFrames(info.frame, frameRate, (position, duration, frameInfo) =>
				animationData.Frames.Add(new Frame(position, duration, frameInfo.action)));

			foreach (AnimationSerializable.TimelineInfo timelineInfo in info.timeline) {
				TransformTimeline timeline = new TransformTimeline(timelineInfo.name);
				ParseFrames(timelineInfo.frame, frameRate, (position, duration, frameInfo) => {
					AnimationSerializable.ColorInfo color = frameInfo.colorTransform;
					timeline.Frames.Add(new TransformFrame(position, duration, frameInfo.action, frameInfo.tweenEasing,
						ParseTransform(frameInfo.transform), frameInfo.hide == 0, frameInfo.z,
						new Color(color.rM / 100f, color.gM / 100f, color.bM / 100f, color.aM / 100f)));
				});
				animationData.Timelines.Add(timeline);
			}

			return animationData;
		}

		//Frames follow each other: each starts where the previous one ends
		private static void ParseFrames (AnimationSerializable.FrameInfo[] frameInfos, float frameRate,
			Action<float, float, AnimationSerializable.FrameInfo> addFrame) {
			float position = 0f;
			foreach (AnimationSerializable.FrameInfo frameInfo in frameInfos) {
				float duration = frameInfo.duration / frameRate;
				addFrame(position, duration, frameInfo);
				position += duration;
			}
		}
	}
}
