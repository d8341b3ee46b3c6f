using System;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Display;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;
using Velterel.Service.Json;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Factorys {
	//Builds armatures of mesh slots from parsed skeleton data; the meshes are loaded from pathToMeshes
	public class UnityFactory {
		private Dictionary<string, SkeletonData> _skeletonDataDictionary = new Dictionary<string, SkeletonData>();

		public void AddSkeletonData (SkeletonData skeletonData, string name) {
			_skeletonDataDictionary[name] = skeletonData;
		}

		//Null when the skeleton or the armature is not known
		public Armature BuildMeshedArmature (string skeletonName, string armatureName, string pathToMeshes,
			string skinName = "", float zDepth = 1f, bool isUILayer = false) {
			SkeletonData skeletonData;
			ArmatureData armatureData = _skeletonDataDictionary.TryGetValue(skeletonName, out skeletonData) && skeletonData != null
				? skeletonData.GetArmatureData(armatureName) : null;
			if (armatureData == null) {
				return null;
			}

			Armature armature = new Armature(new ArmatureDisplay(armatureName, isUILayer), zDepth, armatureName);
			foreach (AnimationSerializable.BoneInfo boneInfo in armatureData.Info.bone) {
				armature.AddBone(new Bone(boneInfo.name, boneInfo.parent, ObjectDataParserSerialized.ParseTransform(boneInfo.transform)));
			}

			AnimationSerializable.SkinInfo skin = Array.Find(armatureData.Info.skin,
				skinInfo => string.IsNullOrEmpty(skinName) || skinInfo.name == skinName);
			if (skin != null) {
				foreach (AnimationSerializable.SlotInfo slotInfo in skin.slot) {
					List<ISlotDisplay> displays = new List<ISlotDisplay>();
					foreach (AnimationSerializable.DisplayInfo displayInfo in slotInfo.display) {
						displays.Add(BuildSlotDisplay(armature, displayInfo, skeletonName, pathToMeshes, skinName, zDepth, isUILayer));
					}

					DBTransform transform = slotInfo.display.Length > 0
						? ObjectDataParserSerialized.ParseTransform(slotInfo.display[0].transform) : new DBTransform();
					armature.AddSlot(new Slot(slotInfo.name, slotInfo.parent, slotInfo.z, transform,
						new SlotContainerDisplay(slotInfo.name, displays)));
				}
			}

			armature.UpgradeParentingAndSortBones();
			armature.Animation.AnimationDataList = armatureData.Animations;
			armature.UpdateBonesAndSlotsTransforms();
			armature.Display.UpdatePositions(armature.Slots, zDepth);
			return armature;
		}

		private ISlotDisplay BuildSlotDisplay (Armature armature, AnimationSerializable.DisplayInfo displayInfo, string skeletonName,
			string pathToMeshes, string skinName, float zDepth, bool isUILayer) {
			float pivotX = displayInfo.transform.pX;
			float pivotY = displayInfo.transform.pY;

			if (displayInfo.type == "armature") {
				Armature childArmature = BuildMeshedArmature(skeletonName, displayInfo.name, pathToMeshes, skinName, zDepth, isUILayer);
				armature.AddChildArmature(childArmature);
				return new ChildArmatureSlotDisplay(childArmature, displayInfo.name, pivotX, pivotY, isUILayer);
			}

			return new MeshSlotDisplay(pathToMeshes, displayInfo.name, pivotX, pivotY);
		}
	}
}
