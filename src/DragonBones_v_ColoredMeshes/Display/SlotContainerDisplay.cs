using System.Collections.Generic;
using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	public class SlotContainerDisplay : ISlotContainerDisplay {
		public SlotContainerDisplay (string slotName, List<ISlotDisplay> slotDisplays) {
			_transform = new GameObject(slotName).transform;
			_slotDisplays = slotDisplays;
		}

		Transform ISlotContainerDisplay.UnityTransform {
			get {
				return _transform;
			}
		}

		List<ISlotDisplay> ISlotContainerDisplay.SlotDisplays {
			get {
				return _slotDisplays;
			}
		}

		private Transform _transform;
		private List<ISlotDisplay> _slotDisplays;
	}
}
