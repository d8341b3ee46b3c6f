using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Core;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Display;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes {
	//Holds the displays drawn on a bone, with their colour, visibility and draw order
	public class Slot : DBObject {
		private Color _animationColor = Color.white;
		private Color _globalColor = Color.white;

		public Slot (string name, string parentName, int zOrder, DBTransform transformOrigin, ISlotContainerDisplay containerDisplay)
			: base(name, parentName) {
			TransformOrigin = transformOrigin;
			ZOrder = zOrder;
			ContainerDisplay = containerDisplay;
			Color = Color.white;
			BaseColor = Color.white;
			IsVisible = true;
		}

		public ISlotContainerDisplay ContainerDisplay {
			get;
			private set;
		}

		public int ZOrder {
			get;
			private set;
		}

		//Depth set by an animation that moves the slot in the draw order
		public bool HasOutOfOrderZ {
			get;
			private set;
		}

		public float OutOfOrderZ {
			get;
			private set;
		}

		//Animation colour multiplied by the global colour
		public Color Color {
			get;
			private set;
		}

		public Color BaseColor {
			get;
			private set;
		}

		public bool IsColorChanged {
			get;
			private set;
		}

		public bool IsBaseColorChanged {
			get;
			private set;
		}

		public bool IsVisible {
			get;
			private set;
		}

		public bool IsVisibilityChanged {
			get;
			private set;
		}

		public void ChangeColor (Color color) {
			_animationColor = color;
			UpdateColor();
		}

		public void ChangeGlobalColor (Color color) {
			_globalColor = color;
			UpdateColor();
		}

		public void ChangeBaseColor (Color color) {
			BaseColor = color;
			IsBaseColorChanged = true;
		}

		public void ChangeVisibility (bool isVisible) {
			if (IsVisible != isVisible) {
				IsVisible = isVisible;
				IsVisibilityChanged = true;
			}
		}

		public void MarkColorAsApplied () {
			IsColorChanged = false;
		}

		public void MarkBaseColorAsApplied () {
			IsBaseColorChanged = false;
		}

		public void MarkVisibilityAsApplied () {
			IsVisibilityChanged = false;
		}

		//Same depth rule as the armature display's, with the slot moved by zOffset places
		public void ChangeZOrderOffset (int zOffset, float zDepth, int slotsCount) {
			HasOutOfOrderZ = zOffset != 0;
			OutOfOrderZ = zDepth * (1f - (1f + ZOrder + zOffset) / slotsCount);
		}

		public void AddMeshColliders () {
			foreach (ISlotDisplay slotDisplay in ContainerDisplay.SlotDisplays) {
				slotDisplay.AddMeshColliders();
			}
		}

		public void AddBox2DColliders () {
			foreach (ISlotDisplay slotDisplay in ContainerDisplay.SlotDisplays) {
				slotDisplay.AddBox2DColliders();
			}
		}

		public void ChangeMaterialForFadeMode () {
			foreach (ISlotDisplay slotDisplay in ContainerDisplay.SlotDisplays) {
				slotDisplay.ChangeMaterialForFadeMode();
			}
		}

		public void ChangeMaterialForDefaultMode () {
			foreach (ISlotDisplay slotDisplay in ContainerDisplay.SlotDisplays) {
				slotDisplay.ChangeMaterialForDefaultMode();
			}
		}

		private void UpdateColor () {
			Color color = _animationColor * _globalColor;
			if (color != Color) {
				Color = color;
				IsColorChanged = true;
			}
		}
	}
}
