using System.Collections.Generic;
using System.Linq;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Factorys;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;
using Xunit;

namespace Velterel.Tests
{
    public class BoneAnimationTests
    {
        // The animals' bone animations (jobs 4, 8, 13): an armature on the WorldClock, which MainView advances each
        // frame, plays its animation to the end once and stops; the project ships no skeleton data, so the test brings its own.
        [Fact]
        public void ArmatureOnTheWorldClockPlaysItsAnimationAsFramesRun()
        {
            using (var game = new GameHost())
            {
                var factory = new UnityFactory();
                SkeletonData skeleton = ObjectDataParser.ParseSkeletonData(Skeleton());
                factory.AddSkeletonData(skeleton, skeleton.Name);
                Assert.Null(factory.BuildMeshedArmature("missing", "lion", "Meshes/"));
                Armature armature = factory.BuildMeshedArmature("test", "lion", "Meshes/");
                Bone tail = armature.Bones.Single(b => b.Name == "tail");
                int completed = 0;
                armature.Animation.OnComplete = () => completed++;
                WorldClock.Clock.Add(armature);

                armature.Animation.GotoAndPlay("wag", 0f);
                var xs = new List<float>();
                for (int i = 0; i < 4; i++)
                {
                    game.Seconds(0.5f);
                    xs.Add(tail.TransformGlobal.X);
                }

                Assert.True(xs[0] > 10f && xs[0] < 110f);
                Assert.Equal(110f, xs[1], 1);
                Assert.Equal(new[] { xs[1], xs[1] }, xs.Skip(2));
                Assert.Equal(1, completed);
                Assert.False(armature.Animation.IsPlaying);
                WorldClock.Clock.Remove(armature);
            }
        }

        // A skeleton with a root and a tail bone, whose one-second "wag" moves the tail from x 10 to x 110.
        private static Dictionary<string, object> Skeleton()
        {
            var wag = Map("name", "wag", "duration", 10L, "loop", 1L, "timeline", List(Map("name", "tail", "frame", List(
                Map("duration", 10L, "tweenEasing", 0.0, "transform", Map("x", 10.0)),
                Map("duration", 0L, "transform", Map("x", 110.0))))));
            var lion = Map("name", "lion",
                "bone", List(Map("name", "root", "transform", Map()), Map("name", "tail", "parent", "root", "transform", Map("x", 10.0))),
                "skin", List(Map("name", "", "slot", List())),
                "animation", List(wag));
            return Map("name", "test", "frameRate", 10L, "armature", List(lion));
        }

        private static Dictionary<string, object> Map(params object[] pairs)
        {
            var map = new Dictionary<string, object>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                map[(string)pairs[i]] = pairs[i + 1];
            }
            return map;
        }

        private static List<object> List(params object[] items)
        {
            return new List<object>(items);
        }
    }
}
