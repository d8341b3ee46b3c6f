/*
 * Owns the Unity GameObject for an armature and maps computed slot state onto Unity transforms,
 * vertex colors and active flags. On its first call, UpdatePositions parents every slot container
 * under the root; each call then writes position, rotation and scale. UpdateDisplay applies
 * pending color and visibility changes and clears the slots' changed flags. Both do nothing if the
 * root transform is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	public class ArmatureDisplay : IArmatureDisplay {
		public ArmatureDisplay (string armatureName, bool isUILayer) {
			var go = new GameObject();
			go.name = armatureName;
			_isUILayer = isUILayer;
			// A UI armature gets a RectTransform and keeps source units; otherwise coordinates are
			// scaled by 0.01.
			_transform = isUILayer ? go.AddComponent<RectTransform>() : go.transform;
		}
		
		Transform IArmatureDisplay.UnityTransform {
			get {
				return _transform;
			}
		}

		void IArmatureDisplay.UpdatePositions (List<Slot> slots, float zDepth) {
			if (_transform != null) {
				AddChildsIfNotYet(slots);
				UpdateTransforms(slots, zDepth);
			}
		}
		
		void IArmatureDisplay.UpdateDisplay (List<Slot> slots, bool updateColors) {
			if (_transform != null) {
				if (updateColors) {
					UpdateColors(slots);
				}
				UpdateVisibility(slots);
			}
		}
		
		private void AddChildsIfNotYet (List<Slot> slots) {
			// Runs once. SetParent with false keeps each child's local position, such as the pivot
			// offset set by its slot display.
			if (_childsParented == false) {
				for (int i = 0; i < slots.Count; i++) {
					ISlotContainerDisplay container = slots[i].ContainerDisplay;
					container.UnityTransform.SetParent(_transform, false);
					for (int j = 0; j < container.SlotDisplays.Count; j++) {
						ISlotDisplay display = container.SlotDisplays[j];
						display.UnityTransform.SetParent(container.UnityTransform, false);
					}
				}
				_childsParented = true;
			}
		}
		
		private void UpdateTransforms (List<Slot> slots, float zDepth) {
            foreach (Slot slot in slots) {
				var slotTransform = slot.ContainerDisplay.UnityTransform;

				var posX = _isUILayer ? slot.TransformGlobal.X : slot.TransformGlobal.X * 0.01f;
				var posY = _isUILayer ? -slot.TransformGlobal.Y : -slot.TransformGlobal.Y * 0.01f;
				// For example, with 4 slots and zDepth 1, ZOrder 0 gets 0.75 and ZOrder 3 gets 0,
				// so a higher ZOrder gets a smaller z. Slots with HasOutOfOrderZ use their own
				// value instead.
				var posZ = slot.HasOutOfOrderZ ? slot.OutOfOrderZ : zDepth * (1f - (1f + slot.ZOrder) / slots.Count);

				slotTransform.localPosition = new Vector3(posX, posY, posZ);

				// SkewX, in radians, becomes a Z rotation in degrees, with its sign flipped like
				// Y.
				slotTransform.localRotation = Quaternion.Euler(0, 0, -slot.TransformGlobal.SkewX * Mathf.Rad2Deg);
				slotTransform.localScale = new Vector3(slot.TransformGlobal.ScaleX, slot.TransformGlobal.ScaleY, 1f);
			}
		}

		/// <summary>
		/// Only changed colors are sent, and each flag is cleared afterwards, so each change is
		/// applied once.
		/// </summary>
		private void UpdateColors (List<Slot> slots) {
            foreach (Slot slot in slots) {
				if (slot.IsColorChanged) {
                    foreach (ISlotDisplay slotDisplay in slot.ContainerDisplay.SlotDisplays) {
						slotDisplay.ChangeColor(slot.Color);
					}

					slot.MarkColorAsApplied();
				}

				if (slot.IsBaseColorChanged) {
                    foreach (ISlotDisplay slotDisplay in slot.ContainerDisplay.SlotDisplays) {
						slotDisplay.ChangeBaseColor(slot.BaseColor);
					}

					slot.MarkBaseColorAsApplied();
				}
			}
		}
		
		private void UpdateVisibility (List<Slot> slots) {
            foreach (Slot slot in slots) {
				if (slot.IsVisibilityChanged) {
					slot.ContainerDisplay.UnityTransform.gameObject.SetActive(slot.IsVisible);
					slot.MarkVisibilityAsApplied();
				}
			}
		}

		private Transform _transform;
		private bool _childsParented;
		private bool _isUILayer;
	}
}
