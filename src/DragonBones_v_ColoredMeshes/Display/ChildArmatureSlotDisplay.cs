/*
 * Lets a nested armature act as one slot display by forwarding color, bounds, collider and
 * material calls to that Armature. Its transform is the child armature's own display transform.
 */
using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	public class ChildArmatureSlotDisplay : ISlotDisplay {
		public ChildArmatureSlotDisplay (Armature childArmature, string fullName, float pivotX, float pivotY, bool isUILayer) {
			_armature = childArmature;
			_transform = _armature.Display.UnityTransform;
			// Offsets by the negated pivot X and the positive pivot Y, scaled by 0.01 outside UI
			// layers.
			_transform.localPosition= new Vector3(isUILayer ? -pivotX : -pivotX * 0.01f, isUILayer ? pivotY : pivotY * 0.01f, 0);
		}
		
		void ISlotDisplay.ChangeColor (Color color) {
			// Color changes are pushed to the child's display at once, rather than waiting for its
			// next AdvanceTime. They still take effect only if the child's UpdateColors is true.
			_armature.ChangeColor(color);
			_armature.Display.UpdateDisplay(
				_armature.Slots,
				_armature.UpdateColors
			);
		}
		
		void ISlotDisplay.ChangeBaseColor (Color color) {
			_armature.ChangeBaseColor(color);
			_armature.Display.UpdateDisplay(
				_armature.Slots,
				_armature.UpdateColors
			);
		}

		Bounds ISlotDisplay.GetWorldBounds(){
			return _armature.GetWorldBounds();
		}
		
		void ISlotDisplay.AddMeshColliders () {
			_armature.AddMeshColliders();
		}
		
		void ISlotDisplay.AddBox2DColliders () {
			_armature.AddBox2DColliders();
		}

		void ISlotDisplay.ChangeMaterialForFadeMode () {
			_armature.ChangeMaterialForFadeMode();
		}
		
		void ISlotDisplay.ChangeMaterialForDefaultMode () {
			_armature.ChangeMaterialForDefaultMode();
		}
		
		Transform ISlotDisplay.UnityTransform {
			get {
				return _transform;
			}
		}
		
		bool ISlotDisplay.IsChildArmature {
			get {
				return true;
			}
		}
		
		Armature ISlotDisplay.ChildArmature {
			get {
				return _armature;
			}
		}

		private Transform _transform;
		private Armature _armature;
	}
}
