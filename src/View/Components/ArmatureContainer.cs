using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Constants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Components
{
    // Holds the bone animation chosen for this object in the scene and plays it
    public class ArmatureContainer : MonoBehaviour
    {
        public enum AnimationType
        {
            Default,
            Extended
        }

        [SerializeField] private string _boneAnimationName;
        [SerializeField] private AnimationType _animationType;

        public Armature Armature { get; private set; }

        public Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.Animation Animation
        {
            get { return Armature.Animation; }
        }

        public string GetBoneAnimationName()
        {
            return _boneAnimationName;
        }

        // The chosen animation is in the scene from the start; callers play it, stop it or read its Animation.
        private void Awake()
        {
            if (!string.IsNullOrEmpty(_boneAnimationName))
            {
                CreateSelectedArmature();
            }
        }

        public bool WasAnimalCreated()
        {
            return Armature != null;
        }

        public void CreateSelectedArmature()
        {
            if (WasAnimalCreated())
            {
                return;
            }

            var skeletonFileName = _animationType == AnimationType.Extended ? CommonPathes.ExtraSkeletonFileName : "skeleton";
            Armature = ViewUtil.CreateMeshedBoneAnimationSerialized(BoneAnimations.AnimalsDirectory + _boneAnimationName + "/",
                _boneAnimationName, false, skeletonFileName);
            Armature.Display.UnityTransform.SetParent(transform, false);
        }

        public void Recreate(string boneAnimationName, AnimationType animationType)
        {
            DestroyArmature();
            _boneAnimationName = boneAnimationName;
            _animationType = animationType;
            CreateSelectedArmature();
        }

        public void GotoAndPlay(string animationName, float loopCount = float.NaN)
        {
            CreateSelectedArmature();
            Armature.Animation.GotoAndPlay(animationName, -1f, -1f, loopCount);
        }

        public void GoFirstFrame(string animationName)
        {
            Armature.GoFirstFrame(animationName);
        }

        public void StopAnimation()
        {
            if (WasAnimalCreated())
            {
                Armature.Animation.Stop();
            }
        }

        public void DestroyArmature()
        {
            if (WasAnimalCreated())
            {
                Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock.Clock.Remove(Armature);
                Destroy(Armature.Display.UnityTransform.gameObject);
                Armature = null;
            }
        }

        private void OnDestroy()
        {
            DestroyArmature();
        }
    }
}
