/*
 * Supplies the fixed layout of one area to BaseAreaViewNew by overriding its members: ten animal
 * animation names, a position, scale, collider size and collider offset for each animal, and five
 * scalar offsets. All five arrays hold ten entries in the same animal order, so changing or
 * reordering one animal means editing its entry in every array. Each getter builds a new array on
 * every call, so each caller gets its own copy.
 */
using Velterel.Constants;
using UnityEngine;

public class HomeAreaViewNew : BaseAreaViewNew
{
    public override string[] AnimalNames
    {
        get
        {
            // The arrays below follow this order, with the dog first and the frog last.
            return new[] {
            BoneAnimations.Names.HomeDog,
            BoneAnimations.Names.HomeMouse,
            BoneAnimations.Names.HomeTurtle,
            BoneAnimations.Names.HomeCanary,
            BoneAnimations.Names.HomeRabbit,
            BoneAnimations.Names.HomeCat,
            BoneAnimations.Names.HomeParrot,
            BoneAnimations.Names.HomeSnail,
            BoneAnimations.Names.HomeIguana,
            BoneAnimations.Names.HomeFrog,
        };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
            // Positions run left to right along x, from -8.64 for the dog to 121.7 for the frog.
            // The z value is 0 for the first two animals, 3 for the turtle and 1 for the rest.
            return new[] {
            new Vector3(-8.64f, 3.41f, 0),
            new Vector3(7.4f, 3.5f, 0),
            new Vector3(25.6f, -1.2f, 3),
            new Vector3(40.5f, -0.5f, 1),
            new Vector3(55.65f, -1.4f, 1),
            new Vector3(61.5f, 3.2f, 1),
            new Vector3(79.65f, 0.6f, 1),
            new Vector3(94.5f, 0.5f, 1),
            new Vector3(107.5f, 1.55f, 1),
            new Vector3(121.7f, -0.167f, 1),
        };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
            // Every animal in this area keeps unit scale. The ice and insects views use a negative
            // x here to mirror one animal horizontally.
            return new[] {
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
        };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            // Width and height pairs, one per animal. For example, the second pair, 3.08 by 2.2,
            // belongs to the mouse.
            return new[] {
            new Vector2(3.87f, 4.77f),
            new Vector2(3.08f, 2.2f),
            new Vector2(3.4f, 2.57f),
            new Vector2(2.78f, 2.44f),
            new Vector2(3.57f, 4.88f),
            new Vector2(4.41f, 4.81f),
            new Vector2(3.64f, 3.26f),
            new Vector2(4.15f, 3.28f),
            new Vector2(4.34f, 2.6f),
            new Vector2(3.88f, 3.88f),
        };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            // Collider offsets are listed in the same animal order. For example, the dog's pair is
            // (6.6, -4.09) and the frog's is (0.06, 0.09).
            return new[] {
            new Vector2(6.6f, -4.09f),
            new Vector2(2.04f, -5.82f),
            new Vector2(-0.2f, -1.4f),
            new Vector2(-1.7f, 0.49f),
            new Vector2(-3.15f, -0.06f),
            new Vector2(4.23f, -4.32f),
            new Vector2(-0.94f, -0.13f),
            new Vector2(-1.82f, -1.92f),
            new Vector2(0.13f, -1.88f),
            new Vector2(0.06f, 0.09f),
        };
        }
    }

    /// <summary>
    /// The five scalar overrides below are constants for this area. GetNextLocationOffset is the
    /// only negative one.
    /// </summary>
    public override float GetXOffset()
    {
        return 13.6f;
    }

    protected override float FirstAnimalShift()
    {
        return 1.9f;
    }

    public override float GetFairOffset()
    {
        return 37.8f;
    }

    public override float GetPrevLocationMoveValue()
    {
        return 40.4f;
    }

    public override float GetNextLocationOffset()
    {
        return -38.85f;
    }
}
