/*
 * Supplies the ice area's fixed layout to BaseAreaViewNew: ten animal names, a position, scale,
 * collider size and collider offset for each, and five scalar offsets. The five arrays are
 * parallel, with ten entries each in one animal order. Each getter allocates a fresh array on
 * every access.
 */
using Velterel.Constants;
using UnityEngine;

public class IceAreaViewNew : BaseAreaViewNew
{
    public override string[] AnimalNames
    {
        get
        {
            // The seal comes first and the penguin last. Every array below follows this order.
            return new[] {
            BoneAnimations.Names.IceSeal,
            BoneAnimations.Names.IceSnowshoeHare,
            BoneAnimations.Names.IceReindeer,
            BoneAnimations.Names.IceArcticFox,
            BoneAnimations.Names.IceSeaLion,
            BoneAnimations.Names.IcePolarBear,
            BoneAnimations.Names.IceWhale,
            BoneAnimations.Names.IceOrca,
            BoneAnimations.Names.IceWalrus,
            BoneAnimations.Names.IcePenguin,
        };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
            // All ten animals sit at z = -5, and x climbs from 2.055 for the seal to 125 for the
            // penguin.
            return new[] {
            new Vector3(2.055f, -0.53f, -5f),
            new Vector3(8.7f, 2.2f, -5f),
            new Vector3(21.3f, 2.5f, -5f),
            new Vector3(37f, 1.9f, -5f),
            new Vector3(51.7f, -1.8f, -5f),
            new Vector3(62f, 4.6f, -5f),
            new Vector3(77f, 4f, -5f),
            new Vector3(92f, 2f, -5f),
            new Vector3(111f, -1.6f, -5f),
            new Vector3(125f, 0.5f, -5f),
        };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
            // The seal's x scale of -0.5 mirrors it horizontally at half size. The other animals
            // shrink evenly on x and y, and the reindeer is smallest at 0.35.
            return new[] {
            new Vector3(-0.5f, 0.5f, 1f),
            new Vector3(0.7f, 0.7f, 1f),
            new Vector3(0.35f, 0.35f, 1f),
            new Vector3(0.6f, 0.6f, 1f),
            new Vector3(0.7f, 0.7f, 1f),
            new Vector3(0.8f, 0.8f, 1f),
            new Vector3(0.8f, 0.8f, 1f),
            new Vector3(0.6f, 0.6f, 1f),
            new Vector3(0.7f, 0.7f, 1f),
            new Vector3(0.8f, 0.8f, 1f),
        };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            // The reindeer's 14 by 14 box is the largest here. The penguin's 3.95 by 3.95 box is
            // the smallest.
            return new[] {
            new Vector2(8.5f, 7.76f),
            new Vector2(3.1f, 5.08f),
            new Vector2(14f, 14f),
            new Vector2(5.6f, 5.44f),
            new Vector2(8.16f, 6.28f),
            new Vector2(6.85f, 4.97f),
            new Vector2(8.27f, 5.29f),
            new Vector2(10.12f, 6.49f),
            new Vector2(7.69f, 3.97f),
            new Vector2(3.95f, 3.95f),
        };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            // The offsets are the same values that IceAreaView uses, so keep the two lists in step
            // when editing.
            return new[] {
            new Vector2(4.75f, -3.66f),
            new Vector2(3.85f, -4.03f),
            new Vector2(11.79f, -7.16f),
            new Vector2(3.97f, -3.97f),
            new Vector2(-0.75f, 0.32f),
            new Vector2(7.95f, -5.73f),
            new Vector2(6.66f, -5.9f),
            new Vector2(6.55f, -5.04f),
            new Vector2(-0.65f, 0.66f),
            new Vector2(-0.47f, -1.48f),
        };
        }
    }

    /// <summary>
    /// GetXOffset is 14.2 here, while the home and insects views return 13.6.
    /// </summary>
    public override float GetXOffset()
    {
        return 14.2f;
    }

    protected override float FirstAnimalShift()
    {
        return 2.85f;
    }

    /// <summary>
    /// This value differs from the 35.9 that IceAreaView returns for the same area.
    /// </summary>
    public override float GetFairOffset()
    {
        return 36.65f;
    }

    public override float GetPrevLocationMoveValue()
    {
        return 42.7f;
    }

    public override float GetNextLocationOffset()
    {
        return -37.7f;
    }
}
