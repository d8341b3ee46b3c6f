/*
 * Supplies the birds area's fixed layout to BaseAreaViewNew: ten animal animation names, each with
 * a position, a scale and a collider size and offset, plus five scalar offsets returned by method
 * overrides. Every property getter builds a new array on each access, so a caller that changes an
 * element changes only its own copy. The five per-animal arrays line up by index, so adding,
 * removing or reordering an animal means editing the same slot in all of them.
 */
using Velterel.Model;
using UnityEngine;

public class BirdsAreaViewNew : BaseAreaViewNew
{
    public override string[] AnimalNames
    {
        get
        {
            // The first entry reuses the HomeParrot name, the same constant HomeAreaView lists,
            // rather than a Birds-prefixed one.
            return new string[] {
				Velterel.Constants.BoneAnimations.Names.HomeParrot,
				Velterel.Constants.BoneAnimations.Names.BirdsFlamingo,
				Velterel.Constants.BoneAnimations.Names.BirdsHeron,
				Velterel.Constants.BoneAnimations.Names.BirdsCondor,
				Velterel.Constants.BoneAnimations.Names.BirdsCrow,
				Velterel.Constants.BoneAnimations.Names.BirdsPelican,
				Velterel.Constants.BoneAnimations.Names.BirdsEagle,
				Velterel.Constants.BoneAnimations.Names.BirdsToucan,
				Velterel.Constants.BoneAnimations.Names.BirdsHawk,
				Velterel.Constants.BoneAnimations.Names.BirdsSeagull
            };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
			// X runs from -2.36 for the first animal to 110.65 for the last, with gaps of roughly
			// 8.6 to 15.5 units; only the second animal sits at z 0 and the rest sit at z -5.
			return new Vector3[] {
				new Vector3 (-2.36f, -2.09f, -5f),
				new Vector3 (8.9f, -1f, 0f),
				new Vector3 (22.7f, 1.3f, -5f),
				new Vector3 (33.7f, 3.4f, -5f),
				new Vector3 (46.96f, 2.63f, -5f),
				new Vector3 (56.62f, 4.7f, -5f),
				new Vector3 (71.76f, 1.05f, -5f),
				new Vector3 (86.54f, 2.25f, -5f),
				new Vector3 (102f, -0.3f, -5f),
				new Vector3 (110.65f, 0.83f, -5f)
            };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
			// X and y share one factor per animal while z stays 1, so each animal keeps its
			// proportions in the plane.
			return new Vector3[] {
				new Vector3 (1f, 1f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.55f, 0.55f, 1f),
				new Vector3 (0.45f, 0.45f, 1f),
				new Vector3 (0.6f, 0.6f, 1f),
				new Vector3 (0.8f, 0.8f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.6f, 0.6f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.65f, 0.65f, 1f)
            };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            return new Vector2[] {
				new Vector2 (3.73f, 2.95f),
				new Vector2 (5.45f, 7.53f),
				new Vector2 (5.91f, 4.83f),
				new Vector2 (5.84f, 8.07f),
				new Vector2 (6.6f, 4.96f),
				new Vector2 (6.32f, 4.76f),
				new Vector2 (5.67f, 6.31f),
				new Vector2 (11.8f, 11.8f),
				new Vector2 (5.82f, 6.31f),
				new Vector2 (5.55f, 4.98f)
            };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            return new Vector2[] {
				new Vector2 (-0.82f, 0.02f),
				new Vector2 (1.18f, -0.59f),
				new Vector2 (0.1f, -0.92f),
				new Vector2 (4.17f, -5.97f),
				new Vector2 (3.8f, -3.81f),
				new Vector2 (7.24f, -5.75f),
				new Vector2 (3.92f, -2.3f),
				new Vector2 (6.17f, -5.46f),
				new Vector2 (-1.41f, -0.18f),
				new Vector2 (2.66f, -4.59f)
            };
        }
    }

	/// <summary>
	/// These are fixed values for this area; FarmAreaViewNew and ForestAreaViewNew override the
	/// same five methods with their own numbers.
	/// </summary>
	public override float GetXOffset() {
		return 13f;
	}

	protected override float FirstAnimalShift() {
		return 3f;
	}

	public override float GetFairOffset() {
		return 38f;
	}

	public override float GetPrevLocationMoveValue() {
		return 38.1f;
	}

	public override float GetNextLocationOffset() {
		return -39.45f;
	}
}
