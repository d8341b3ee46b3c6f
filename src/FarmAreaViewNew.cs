/*
 * Holds the farm area's fixed layout for BaseAreaViewNew: ten animal animation names, each with a
 * position, scale, collider size and collider offset at the same index, a set of names for idle
 * sounds, and five scalar offsets. Each getter returns a newly built array, so callers can't alter
 * the stored values through it. An animal's data sits at the same index in all five per-animal
 * arrays, so they must be edited together.
 */
using Velterel.Model;
using UnityEngine;

public class FarmAreaViewNew : BaseAreaViewNew
{
    public override string[] AnimalNames
    {
        get
        {
			return new string[] {
				Velterel.Constants.BoneAnimations.Names.FarmCow,
				Velterel.Constants.BoneAnimations.Names.FarmChicken,
				Velterel.Constants.BoneAnimations.Names.FarmHorse,
				Velterel.Constants.BoneAnimations.Names.FarmSheep,
				Velterel.Constants.BoneAnimations.Names.FarmChick,
				Velterel.Constants.BoneAnimations.Names.FarmPeacock,
				Velterel.Constants.BoneAnimations.Names.FarmDuckling,
				Velterel.Constants.BoneAnimations.Names.FarmRooster,
				Velterel.Constants.BoneAnimations.Names.FarmPig,
				Velterel.Constants.BoneAnimations.Names.FarmPigeon
            };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
			// X climbs from -8.45 to 103; only the third animal uses z -10, which puts it at a
			// different depth from the others at z 0.
			return new Vector3[] {
				new Vector3 (-8.45f, 3.79f, 0),
				new Vector3 (7.5f, -0.87f, 0),
				new Vector3 (15f, 4.35f, -10),
				new Vector3 (29.5f, 0.8f, 0),
				new Vector3 (39.8f, -1.5f, 0),
				new Vector3 (56f, -0.5f, 0),
				new Vector3 (67.5f, -1f, 0),
				new Vector3 (81f, 0f, 0),
				new Vector3 (90.4f, -1f, 0),
				new Vector3 (103f, -0.75f, 0)
            };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
			return new Vector3[] {
				new Vector3 (1f, 1f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.65f, 0.65f, 1f),
				new Vector3 (0.8f, 0.8f, 1f),
				new Vector3 (1f, 1f, 1f),
				new Vector3 (0.6f, 0.6f, 1f),
				new Vector3 (0.5f, 0.5f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (1f, 1f, 1f),
				new Vector3 (0.7f, 0.7f, 1f)
            };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            // These are width and height pairs; the third, at 10.54 by 8, is the largest here.
            return new Vector2[] {
				new Vector2 (7.05f, 5.13f),
				new Vector2 (5.23f, 6.29f),
				new Vector2 (10.54f, 8f),
				new Vector2 (5.82f, 4.94f),
				new Vector2 (2.16f, 2.6f),
				new Vector2 (7.54f, 7.31f),
				new Vector2 (5.59f, 5.35f),
				new Vector2 (6.68f, 5.51f),
				new Vector2 (5.15f, 3.53f),
				new Vector2 (6.38f, 5.34f)
            };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            return new Vector2[] {
				new Vector2 (4.2f, -3.97f),
				new Vector2 (-0.33f, 0.54f),
				new Vector2 (7.09f, -8.6f),
				new Vector2 (2.6f, -2.1f),
				new Vector2 (3.3f, 0.12f),
				new Vector2 (0.4f, -0.02f),
				new Vector2 (0.1f, 0.43f),
				new Vector2 (-2.79f, -0.6f),
				new Vector2 (0.4f, -0.26f),
				new Vector2 (-0.78f, 0.44f)
            };
        }
    }

	public override string[] AnimalsIdleSounds {
		get
		{
			// Four of the ten AnimalNames entries, given with the same BoneAnimations constants;
			// they don't follow AnimalNames order.
			return new[]
			{
				Velterel.Constants.BoneAnimations.Names.FarmChick,
				Velterel.Constants.BoneAnimations.Names.FarmChicken,
				Velterel.Constants.BoneAnimations.Names.FarmPig,
				Velterel.Constants.BoneAnimations.Names.FarmRooster
			};
		}
	}

	public override float GetXOffset() {
		return 11.9f;
	}

	protected override float FirstAnimalShift() {
		return 4.15f;
	}

	public override float GetFairOffset() {
		return 37.25f;
	}

	/// <summary>
	/// This offset is negative, while GetPrevLocationMoveValue below is positive at 36.55.
	/// </summary>
	public override float GetNextLocationOffset() {
		return -40.2f;
	}

	public override float GetPrevLocationMoveValue() {
		return 36.55f;
	}
}
