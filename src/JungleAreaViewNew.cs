/*
 * Supplies the jungle area's fixed layout data to BaseAreaViewNew: ten animal names with matching
 * positions, scales, collider sizes and offsets, the one animal with idle sounds, four offset
 * values and per-layer speed multipliers. Every property getter builds a new array on each read,
 * so a caller that edits the returned array changes nothing for later reads.
 */
using Velterel.Constants;
using static Velterel.Constants.BoneAnimations;
using UnityEngine;

public class JungleAreaViewNew : BaseAreaViewNew
{
    /// <summary>
    /// Ten names; each per-animal array below also has ten entries, listed in the same order as
    /// this one.
    /// </summary>
    public override string[] AnimalNames
    {
        get
        {
            return new string[]
            {
                Names.JungleLion,
                Names.JungleMonkey,
                Names.JungleCrocodile,
                Names.JungleHippo,
                Names.JungleGorilla,
                Names.JungleGiraffe,
                Names.JungleElephant,
                Names.JungleTiger,
                Names.JungleBear,
                Names.JungleSnake
            };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
            // x rises with each entry from -0.1 to 121.5; only the ninth entry has a nonzero z,
            // -3.
            return new[]
            {
                new Vector3(-0.1f, 0.03f, 0),
                new Vector3(12.5f, 1.5f, 0),
                new Vector3(22f, 3.5f, 0),
                new Vector3(35.2f, 2.5f, 0),
                new Vector3(53.4f, 0, 0),
                new Vector3(65.5f, 0.1f, 0),
                new Vector3(77.3f, 2.6f, 0),
                new Vector3(94f, 0.3f, 0),
                new Vector3(107.8f, 0.2f, -3f),
                new Vector3(121.5f, 0, 0)
            };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
            // Each scale is uniform in x and y with z kept at 1; the fourth entry is the largest
            // at 2.
            return new[]
            {
                new Vector3(0.45f, 0.45f, 1),
                new Vector3(0.8f, 0.8f, 1),
                new Vector3(0.8f, 0.8f, 1),
                new Vector3(2f, 2, 1),
                new Vector3(1, 1, 1),
                new Vector3(1.2f, 1.2f, 1),
                new Vector3(1.6f, 1.6f, 1),
                new Vector3(1, 1, 1),
                new Vector3(1.1f, 1.1f, 1),
                new Vector3(1.2f, 1.2f, 1),
            };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            return new[]
            {
                new Vector2(9.5f, 11f),
                new Vector2(5.4f, 5.4f),
                new Vector2(8.6f, 4f),
                new Vector2(3f, 1.7f),
                new Vector2(5.7f, 6.1f),
                new Vector2(4.4f, 6.3f),
                new Vector2(4.7f, 3.2f),
                new Vector2(3.92f, 4.94f),
                new Vector2(4f, 5.77f),
                new Vector2(3.4f, 3.8f),
            };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            // Paired by index with AnimalColliderSize; every offset except the first has a y of
            // zero or below.
            return new[]
            {
                new Vector2(-1.2f, 0.5f),
                new Vector2(0f, -1.3f),
                new Vector2(4.4f, -7.3f),
                new Vector2(2, -2),
                new Vector2(-0.01f, -0.15f),
                new Vector2(1.15f, -0.3f),
                new Vector2(2.2f, -2.2f),
                new Vector2(0.17f, -0.97f),
                new Vector2(0, -0.45f),
                new Vector2(-0.14f, -0.58f)
            };
        }
    }

    public override string[] AnimalsIdleSounds
    {
        // Only the gorilla is listed, out of the ten animals.
        get { return new[] {Names.JungleGorilla}; }
    }

    public override float GetXOffset()
    {
        return 13.6f;
    }

    protected override float FirstAnimalShift()
    {
        return 0.7f;
    }

    public override float GetPrevLocationMoveValue()
    {
        return 42.15f;
    }

    /// <summary>
    /// Negative, unlike the other three offset values returned here.
    /// </summary>
    public override float GetNextLocationOffset()
    {
        return -35.85f;
    }

    public override float[] LayersSpeedMultiplier
    {
        // Five multipliers: the first is 0, and the last two are 1.
        get { return new float[] {0f, 0.4f, 0.5f, 1f, 1f}; }
    }
}
