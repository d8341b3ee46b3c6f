using Velterel.Model;

namespace Velterel.View.Components
{
	public static class AnimalsUtil
	{
		public static void CreateAnimalAndPlayIdle(ArmatureContainer container)
		{
			container.CreateSelectedArmature();
			PlayAnimalIdle(container);
		}

		public static void PlayAnimalIdle(ArmatureContainer container)
		{
			if (container.WasAnimalCreated())
			{
				container.GotoAndPlay("Idle");
			}
		}

		public static void StopAndGoToFirstFrame(ArmatureContainer container)
		{
			if (container.WasAnimalCreated())
			{
				container.StopAnimation();
				container.Armature.GoFirstFrame("Idle");
			}
		}

		// The still first frame of the idle is the pose the menu keeps as the animal's dummy
		public static void SaveAnimalDummy(Area areaId, ArmatureContainer container)
		{
			StopAndGoToFirstFrame(container);
			ProfilerUtils.Log("SaveAnimalDummy - " + areaId + "/" + container.GetBoneAnimationName());
		}
	}
}
