/*
 * Holds an armature's bones, slots and nested child armatures, and drives them each tick.
 * IAnimatable.AdvanceTime advances the Animation, recomputes bone then slot transforms, pushes
 * positions and then colors and visibility to the IArmatureDisplay, and recurses into child
 * armatures. Builders fill the lists with AddBone, AddSlot and AddChildArmature, then call
 * UpgradeParentingAndSortBones once. That call links each object to its parent bone by name and
 * orders Bones parents-first, so transforms can be computed in a single pass. Color, collider and
 * material calls fan out over every slot, and color pausing also recurses into child armatures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Display;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes {
	public class Armature : IAnimatable {
		public Armature (IArmatureDisplay display, float zDepth, string name) {
			Name = name;
			Display = display;
			ZDepth = zDepth;
			Animation = new Animation.Animation(this);
            Slots = new List<Slot>();
            Bones = new List<Bone>();
            ChildArmatures = new List<Armature>();
			UpdateColors = true;
		}
		
		/// <summary>
		/// Pairs a bone with its depth in the parent chain; it is used only as a sort key in
		/// SortBones.
		/// </summary>
		private class BoneAndLevel {

            public BoneAndLevel (Bone bone, int level) {
				this.Bone = bone;
				this.Level = level;
			}
			
			public Bone Bone {
				get;
				private set;
			}
			
			public int Level {
				get;
				private set;
			}

        }
		
		/// <summary>
		/// Positions are recomputed only while the animation plays, but UpdateDisplay runs every
		/// tick, so color and visibility changes made on a stopped armature still reach the screen.
		/// Child armatures are advanced after this armature's own display update, whether or not it
		/// is playing.
		/// </summary>
		void IAnimatable.AdvanceTime (float passedTime) {
			if (Animation.IsPlaying) {
				Animation.AdvanceTime(passedTime);
				UpdateBonesAndSlotsTransforms();
				Display.UpdatePositions(Slots, ZDepth);
			}
			
			Display.UpdateDisplay(Slots, UpdateColors);
			
			AdvanceTimeForChildArmatures(passedTime);
		}
		
		public IArmatureDisplay Display {
			get;
			private set;
		}
		
		public float ZDepth {
			get;
			private set;
		}
		
		public string Name {
			get;
			private set;
		}
		
		public List<Slot> Slots {
			get;
			private set;
		}
		
		public List<Bone> Bones {
			get;
			private set;
		}
		
		public List<Armature> ChildArmatures {
			get;
			private set;
		}
		
		public Animation.Animation Animation {
			get;
			private set;
		}
		
		public bool UpdateColors {
			get;
			private set;
		}
		
		/// <summary>
		/// Both bounds are written only by RecalculateBounds and always hold the same min and max.
		/// </summary>
		private Bounds _worldBounds;

		private Bounds _localBounds;

		/// <summary>
		/// Clearing UpdateColors makes the display skip color application. Slots keep their changed
		/// flags, so pending colors are applied once ResumeColorChanging sets the flag back.
		/// </summary>
		public void PauseColorChanging () {
			UpdateColors = false;

            ChildArmatures.ForEach (delegate (Armature arm) {
                arm.PauseColorChanging();
            });
		}

		public void ResumeColorChanging () {
			UpdateColors = true;

            ChildArmatures.ForEach(delegate (Armature arm) {
				arm.ResumeColorChanging();
			});
		}

		public Slot GetSlot(string slotName){
            return Slots.Find(slot => slot.Name == slotName);
		}

		public void ChangeColor (Color color) {
            Slots.ForEach(delegate (Slot slot) {
				slot.ChangeColor(color);
			});
		}

		public void ChangeBaseColor (Color color) {
            Slots.ForEach(delegate (Slot slot) {
				slot.ChangeBaseColor(color);
			});
		}

		public void ChangeGlobalColor (Color color) {
            Slots.ForEach(delegate (Slot slot) {
				slot.ChangeGlobalColor(color);
			});
		}

		/// <summary>
		/// Unlike GetLocalBounds, this recomputes from every slot display before returning.
		/// </summary>
		public Bounds GetWorldBounds(){
			RecalculateBounds();
			return _worldBounds;
		}

		/// <summary>
		/// Returns whatever the last RecalculateBounds call stored, without recomputing; before any
		/// such call it is a default Bounds.
		/// </summary>
		public Bounds GetLocalBounds () {
			return _localBounds;
		}

		/// <summary>
		/// Poses the armature on the first frame of animationName. The zero-length AdvanceTime
		/// applies the pose, provided GotoAndPlay leaves IsPlaying true, and Stop then freezes it
		/// there.
		/// </summary>
		public void GoFirstFrame (string animationName) {
			Animation.GotoAndPlay(animationName);
			(this as IAnimatable).AdvanceTime(0);
			Animation.Stop();
		}
		
		public void AddMeshColliders () {
            Slots.ForEach(delegate (Slot slot) {
				slot.AddMeshColliders();
			});
		}
		
		public void AddBox2DColliders () {
            Slots.ForEach(delegate (Slot slot) {
				slot.AddBox2DColliders();
			});
		}

		public void ChangeMaterialForFadeMode () {
            Slots.ForEach(delegate (Slot slot) {
				slot.ChangeMaterialForFadeMode();
			});
		}
		
		public void ChangeMaterialForDefaultMode () {
            Slots.ForEach(delegate (Slot slot) {
				slot.ChangeMaterialForDefaultMode();
			});
		}
		
		public void AddBone (Bone bone) {
			Bones.Add(bone);
		}
		
		public void AddSlot (Slot slot) {
			Slots.Add(slot);
		}
		
		public void AddChildArmature (Armature childArmature) {
			ChildArmatures.Add(childArmature);
		}
		
		public Armature GetChildArmature (string armatureName) {
            return ChildArmatures.Find(armature => armature.Name.Equals(armatureName));
		}
		
		/// <summary>
		/// Order matters: slots and bones must be linked to their parents before SortBones, which
		/// measures depth by walking Parent links.
		/// </summary>
		public void UpgradeParentingAndSortBones () {
			UpgradeBonesParenting();
			UpgradeSlotsParenting();
			SortBones();
		}
		
		/// <summary>
		/// Bones go first, in the parents-first order left by SortBones, because each object reads
		/// its parent's GlobalTransformMatrix computed earlier in the same pass.
		/// </summary>
		public void UpdateBonesAndSlotsTransforms () {
            Bones.ForEach(delegate (Bone bone) {
				bone.UpdateTransforms();
			});
            Slots.ForEach(delegate (Slot slot) {
				slot.UpdateTransforms();
			});
		}

		/// <summary>
		/// Grows one box from each slot display's world bounds by taking the per-axis minimum and
		/// maximum, starting from extreme values so the first box replaces them.
		/// </summary>
		public void RecalculateBounds () {
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);

            foreach (Slot slot in Slots) {
                foreach (ISlotDisplay slotDisplay in slot.ContainerDisplay.SlotDisplays) {
					Bounds bounds = slotDisplay.GetWorldBounds();
					min = new Vector3(Mathf.Min(min.x, bounds.min.x), Mathf.Min(min.y, bounds.min.y), Mathf.Min(min.z, bounds.min.z));
					max = new Vector3(Mathf.Max(max.x, bounds.max.x), Mathf.Max(max.y, bounds.max.y), Mathf.Max(max.z, bounds.max.z));
				}
			}

			_worldBounds.SetMinMax(min, max);
			_localBounds.SetMinMax(min, max);
		}
		
		public Bone GetBone (string boneName) {
			return Bones.Find(bone => bone.Name.Equals(boneName));
		}
		
		/// <summary>
		/// Only frame.Action and the playing state are read; a frame carrying an action switches
		/// this armature to the animation of that name.
		/// </summary>
		public void ArriveAtFrame (Frame frame, TimelineState timelineState, Animation.AnimationState animationState, bool isCross) {
			if (frame.Action != null && animationState.IsPlaying) {
				Animation.GotoAndPlay(frame.Action); 
			}
		}
		
		private void AdvanceTimeForChildArmatures (float passedTime) {
            foreach (Armature childArmature in ChildArmatures) {
                (childArmature as IAnimatable).AdvanceTime(passedTime);
            }
		}
		
		/// <summary>
		/// A bone whose ParentName matches no bone keeps a null Parent and is treated as a root by
		/// DBObject.UpdateTransforms.
		/// </summary>
		private void UpgradeBonesParenting () {
            foreach (Bone bone in Bones) {
				Bone parent = GetBone(bone.ParentName);
				if (parent != null) {
					bone.SetParent(parent);
					parent.AddChild(bone);
				}
			}
		}
		
		private void UpgradeSlotsParenting () {
            foreach (Slot slot in Slots) {
				Bone parent = GetBone(slot.ParentName);

				slot.SetParent(parent);
				parent.AddChild(slot);
			}
		}
		
		/// <summary>
		/// Depth is the number of Parent links up to a root, for example root 0, its child 1 and
		/// its grandchild 2. Sorting by ascending depth places every parent before its descendants.
		/// List.Sort is not stable, so bones at equal depth may change their relative order.
		/// </summary>
		private void SortBones () {
			List<BoneAndLevel> sortableBoneAndLevel = new List<BoneAndLevel>();

			foreach (Bone bone in Bones) {
				int level = 0;
				Bone parentBone = bone.Parent;

				while (parentBone != null) {
					parentBone = parentBone.Parent;
					level++;
				}

				BoneAndLevel boneLevel = new BoneAndLevel(bone, level);

				sortableBoneAndLevel.Add(boneLevel);
			}

            sortableBoneAndLevel.Sort(delegate (BoneAndLevel a, BoneAndLevel b) {
				return a.Level.CompareTo(b.Level);
			});
			// Writes back in place, so the same Bones list object is kept.
			for (int i = 0; i < Bones.Count; i++) {
				Bones[i] = sortableBoneAndLevel[i].Bone;
			}
		}
		
	}
}
