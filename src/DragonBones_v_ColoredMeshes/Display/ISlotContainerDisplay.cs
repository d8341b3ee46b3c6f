using System.Collections.Generic;
using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	//Scene object of a slot, parent of the slot's displays
	public interface ISlotContainerDisplay {
		Transform UnityTransform {
			get;
		}

		List<ISlotDisplay> SlotDisplays {
			get;
		}
	}
}
