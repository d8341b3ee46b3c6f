/*
 * Supplies the insects area's fixed layout to BaseAreaViewNew: ten animal names, a position,
 * scale, collider size and collider offset for each, and five scalar offsets. The five arrays are
 * parallel, with ten entries each in one animal order. Each getter allocates a fresh array on
 * every access.
 */
using Velterel.Constants;
using UnityEngine;

public class InsectsAreaViewNew : BaseAreaViewNew
{
    public override string[] AnimalNames
    {
        get
        {
            // The bee comes first and the centipede last. Every array below follows this order.
            return new[] {
            BoneAnimations.Names.InsectsBee,
            BoneAnimations.Names.InsectsGrasshopper,
            BoneAnimations.Names.InsectsMosquito,
            BoneAnimations.Names.InsectsFly,
            BoneAnimations.Names.InsectsDragonfly,
            BoneAnimations.Names.InsectsAnt,
            BoneAnimations.Names.InsectsBeetle,
            BoneAnimations.Names.InsectsCricket,
            BoneAnimations.Names.InsectsSpider,
            BoneAnimations.Names.InsectsCentipede,
        };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
            // Only the centipede sits at z = -5. The others stay at z = 0 as x rises from -4.78 to
            // 106.8.
            return new[] {
            new Vector3(-4.78f, 4.157f, 0f),
            new Vector3(14.5f, 0.3f, 0f),
            new Vector3(22.5f, 3.11f, 0f),
            new Vector3(37f, 3.5f, 0f),
            new Vector3(52.7f, -0.75f, 0f),
            new Vector3(69.5f, 1.2f, 0f),
            new Vector3(80.9f, 0.4f, 0f),
            new Vector3(92.54f, 1.24f, 0f),
            new Vector3(106.8f, 1.32f, 0f),
            new Vector3(122f, 0f, -5f),
        };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
            // The centipede's x scale of -0.5 mirrors it horizontally at half size. The mosquito,
            // fly, dragonfly and spider are scaled down evenly.
            return new[] {
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(0.7f, 0.7f, 1f),
            new Vector3(0.7f, 0.7f, 1f),
            new Vector3(0.8f, 0.8f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(0.8f, 0.8f, 1f),
            new Vector3(-0.5f, 0.5f, 1f),
        };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            // The centipede's 19.18 by 3.28 box is by far the widest, spanning its long body. The
            // other boxes stay under 7 units wide.
            return new[] {
            new Vector2(3.69f, 3.3f),
            new Vector2(4.34f, 3.16f),
            new Vector2(5.62f, 4.56f),
            new Vector2(5.19f, 6.29f),
            new Vector2(6.81f, 4.01f),
            new Vector2(3.73f, 3.05f),
            new Vector2(4.67f, 2.66f),
            new Vector2(4.85f, 2.55f),
            new Vector2(5.05f, 3.4f),
            new Vector2(19.18f, 3.28f),
        };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            // The offsets match those in InsectsAreaView, so keep the two lists in step when
            // editing.
            return new[] {
            new Vector2(4.18f, -3.93f),
            new Vector2(-1.69f, -0.08f),
            new Vector2(4.05f, -4.07f),
            new Vector2(4.51f, -4.47f),
            new Vector2(-0.18f, 0.35f),
            new Vector2(-2.7f, -0.82f),
            new Vector2(-0.2f, -0.59f),
            new Vector2(0.66f, -1.19f),
            new Vector2(-0.2f, -3.05f),
            new Vector2(-0.09f, -0.14f),
        };
        }
    }

    /// <summary>
    /// Scalar constants for this area. The previous-location move value of 45.65 is the largest of
    /// the three newer views.
    /// </summary>
    public override float GetXOffset()
    {
        return 13.6f;
    }

    protected override float FirstAnimalShift()
    {
        return 1.1f;
    }

    public override float GetFairOffset()
    {
        return 35.85f;
    }

    public override float GetPrevLocationMoveValue()
    {
        return 45.65f;
    }

    public override float GetNextLocationOffset()
    {
        return -39.85f;
    }
}
