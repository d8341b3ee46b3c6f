using UnityEngine;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Display {
	//What a slot draws: a mesh or a child armature
	public interface ISlotDisplay {
		void ChangeColor (Color color);

		void ChangeBaseColor (Color color);

		Bounds GetWorldBounds ();

		void AddMeshColliders ();

		void AddBox2DColliders ();

		void ChangeMaterialForFadeMode ();

		void ChangeMaterialForDefaultMode ();

		Transform UnityTransform {
			get;
		}

		bool IsChildArmature {
			get;
		}

		Armature ChildArmature {
			get;
		}
	}
}
