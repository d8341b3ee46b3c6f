namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation {
	public interface IAnimatable {
		void AdvanceTime (float passedTime);
	}
}
