/*
 * A bone is a DBObject that can own child bones and slots, which Armature registers through
 * AddChild. Frame events from animation fan out through arriveAtFrame to the child slots'
 * visibility and to child armatures shown in those slots. Color and visibility calls reach only
 * slot children, not child bones.
 */
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Core;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Display;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes {
	public class Bone : DBObject {
		private List<DBObject> _children;

		public Bone (string name, string parentName, DBTransform transformOrigin) : base(name, parentName) {
			TransformOrigin = transformOrigin;

			_children = new List<DBObject>();
			// With these defaults a parent's ScaleMode (1) is below a child bone's _scaleType (2),
			// so DBObject.UpdateTransforms does not multiply in the parent bone's scale unless
			// ScaleMode is raised.
			_scaleType = 2;
			ScaleMode = 1;
		}

		public int ScaleMode {
			get;
			set;
		}
		
		/// <summary>
		/// Walks up from child through Parent links. It returns true only when this bone is a
		/// strict ancestor, and false for itself or for an unrelated object.
		/// </summary>
		public bool Contains (DBObject child) {
			if (child == this) {
				return false;
			}

			DBObject ancestor = child;
			while (ancestor != this && ancestor != null) {
				ancestor = ancestor.Parent;
			}

			return ancestor == this;
		}
		
		public void AddChild (DBObject child) {
			_children.Add(child);
		}

		public void arriveAtFrame (Frame frame, TimelineState timelineState, AnimationState animationState, bool isCross) {
			if(frame != null) {
				animationState.GetMixingTransform(Name);
			
				if (frame.Action != null) {
                    foreach (DBObject child in _children) {
						if (child is Slot) {
                            foreach (ISlotDisplay slotDisplay in (child as Slot).ContainerDisplay.SlotDisplays) {
								if (slotDisplay.IsChildArmature) {
									slotDisplay.ChildArmature.Animation.GotoAndPlay(frame.Action);
								}
							}
						}
					}
				}
			
				if (frame is TransformFrame) {
					bool visible = (frame as TransformFrame).Visible;
					ChangeVisibility(visible);
				}
			}
		}

		/// <summary>
		/// Parameters come alpha first, but the Color constructor takes red, green, blue, alpha,
		/// hence the reordering.
		/// </summary>
		public void UpdateColor(float aMultiplier, float rMultiplier, float gMultiplier, float bMultiplier){
			foreach (DBObject child in _children) {
				if (child is Slot) {
					Slot childSlot = (Slot)child;
					childSlot.ChangeColor(new UnityEngine.Color(rMultiplier,gMultiplier,bMultiplier,aMultiplier));
				}
			}
		}

		public void ChangeVisibility (bool isVisible) {
			foreach (DBObject child in _children) {
				if (child is Slot) {
					Slot childSlot = (Slot) child;
					childSlot.ChangeVisibility(isVisible);
				}
			}
		}
	}
}
