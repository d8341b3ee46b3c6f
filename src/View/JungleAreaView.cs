/*
 * Supplies the jungle area's fixed data to BaseAreaView: ten animal names with matching positions,
 * scales, collider sizes and offsets, an x offset and a fair offset, four layer speeds with their
 * move durations, and the area type Jungle. Each getter returns a newly built array, so edits to a
 * returned array do not carry over to the next read.
 */
using static Velterel.Constants.BoneAnimations;
using Velterel.Constants;
using Velterel.Service;
using UnityEngine.EventSystems;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using DG.Tweening;

namespace Velterel.View {
	public class JungleAreaView : BaseAreaView {

		protected override string[] AnimalNames {
			get {
				// Ten names; the position, scale and collider arrays below also hold ten entries
				// each, in this same order.
				return new string[]{ Velterel.Constants.BoneAnimations.Names.JungleLion,
					Velterel.Constants.BoneAnimations.Names.JungleMonkey,
					Velterel.Constants.BoneAnimations.Names.JungleCrocodile,
					Velterel.Constants.BoneAnimations.Names.JungleHippo,
					Velterel.Constants.BoneAnimations.Names.JungleGorilla,
					Velterel.Constants.BoneAnimations.Names.JungleGiraffe,
					Velterel.Constants.BoneAnimations.Names.JungleElephant,
					Velterel.Constants.BoneAnimations.Names.JungleTiger,
					Velterel.Constants.BoneAnimations.Names.JungleBear,
					Velterel.Constants.BoneAnimations.Names.JungleSnake};
			}
		}

		protected override Vector3[] AnimalPositions {
			get {
				// x rises from 11.53 to 134.79; the third and eighth entries have a z of 1 and 2,
				// and the rest 0.
				return new Vector3[] {  new Vector3(11.53f, 0f, 0),
					new Vector3(24.7f, 1.46f, 0),
					new Vector3(34.31f, 3.5f, 1),
					new Vector3(48.22f, 2.6f, 0),
					new Vector3(66.0f, -0.42f, 0),
					new Vector3(78.6f, 0.2f, 0),
					new Vector3(90.0f, 2.5f, 0),
					new Vector3(106.5f, 0.4f, 2),
					new Vector3(120.84f, 0f, 0),
					new Vector3(134.79f, -0.05f, 0)
				};
			}
		}

		protected override Vector3[] AnimalScales {
			get {
				return new Vector3[] {  new Vector3(0.45f, 0.45f, 1),
					new Vector3(0.8f, 0.8f, 1),
					new Vector3(0.8f, 0.8f, 1),
					new Vector3(2f, 2, 1),
					new Vector3(1, 1, 1),
					new Vector3(1.2f, 1.2f, 1),
					new Vector3(1.6f, 1.6f, 1),
					new Vector3(1, 1, 1),
					new Vector3(1.1f, 1.1f, 1),
					new Vector3(1.2f, 1.2f, 1),
				};
			}
		}

		protected override Vector2[] AnimalColliderSize {
			get {
				// Paired by index with AnimalColliderOffset below.
				return new Vector2[] {  new Vector2(9.5f, 11f),
					new Vector2(4.6f, 6.5f),
					new Vector2(8.6f, 4f),
					new Vector2(3f, 1.7f),
					new Vector2(5.7f, 6.1f),
					new Vector2(3.5f, 6.3f),
					new Vector2(4.1f, 3.2f),
					new Vector2(3.92f, 4.94f),
					new Vector2(4f, 5.77f),
					new Vector2(4.6f, 3.52f),
				};
			}
		}

		protected override Vector2[] AnimalColliderOffset {
			get {
				return new Vector2[] {  new Vector2(-1.2f, 0.5f),
					new Vector2(-0.01f, -0.2f),
					new Vector2(4.4f, -7.3f),
					new Vector2(2, -2),
					new Vector2(-0.01f, -0.15f),
					new Vector2(1.9f, -0.3f),
					new Vector2(2.6f, -2.2f),
					new Vector2(0.17f, -0.97f),
					new Vector2(0, -0.45f),
					new Vector2(0.46f, -0.73f),
				};
			}
		}

		protected override float GetXOffset () {
			return 13.7f;
		}

		protected override float GetFairOffset() {
			return 34.8f;
		}

		protected override float[] LayersSpeedMultiplier {
			get {
				// Four entries, matched by index with the four durations in LayersMoveDuration.
				return new float[]{ 1f, 1f, 0.4f, 0.2f };
			}
		}

		protected override float[] LayersMoveDuration {
			get {
				// All four layers use the same 0.5 value.
				return new float[] { 0.5f, 0.5f, 0.5f, 0.5f };
			}
		}

		protected override bool AnimationsImplemented {
			get { return true; }
		}

		protected override Velterel.Model.Area GetAreaType() {
			return Velterel.Model.Area.Jungle;
		}


	}
}
