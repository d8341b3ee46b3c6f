using System.Collections.Generic;
using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	//Scene object of an armature, updated from its slots
	public interface IArmatureDisplay {
		Transform UnityTransform {
			get;
		}

		void UpdatePositions (List<Slot> slots, float zDepth);

		void UpdateDisplay (List<Slot> slots, bool updateColors);
	}
}
