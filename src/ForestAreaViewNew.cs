/*
 * Holds the forest area's fixed layout for BaseAreaViewNew: ten animal animation names, each with
 * a position, scale, collider size and collider offset at the same index in each array, plus five
 * scalar offsets. Every getter builds a new array per call, so changing a returned element doesn't
 * touch the stored data.
 */
using Velterel.Model;
using UnityEngine;

public class ForestAreaViewNew : BaseAreaViewNew
{
    public override string[] AnimalNames
    {
        get
        {
            return new string[] {
				Velterel.Constants.BoneAnimations.Names.ForestOwl,
				Velterel.Constants.BoneAnimations.Names.ForestBeaver,
				Velterel.Constants.BoneAnimations.Names.ForestFox,
				Velterel.Constants.BoneAnimations.Names.ForestDeer,
				Velterel.Constants.BoneAnimations.Names.ForestWoodpecker,
				Velterel.Constants.BoneAnimations.Names.ForestPanda,
				Velterel.Constants.BoneAnimations.Names.ForestSkunk,
				Velterel.Constants.BoneAnimations.Names.ForestRaccoon,
				Velterel.Constants.BoneAnimations.Names.ForestKoala,
				Velterel.Constants.BoneAnimations.Names.ForestBat
            };
        }
    }

    public override Vector3[] AnimalPositions
    {
        get
        {
            // X spans -4.73 to 146.6, wider than Birds (to 110.65) or Farm (to 103); the first,
            // second and eighth animals sit at z 0 and the rest at z -5.
            return new Vector3[] {
				new Vector3 (-4.73f, 2f, 0),
				new Vector3 (17f, -1.2f, 0),
				new Vector3 (31f, -1, -5f),
				new Vector3 (44f, 3.8f, -5f),
				new Vector3 (61.43f, 3.68f, -5f),
				new Vector3 (77f, 3.7f, -5f),
				new Vector3 (94.5f, 2.6f, -5f),
				new Vector3 (114f, -1, 0),
				new Vector3 (130.3f, 0.65f, -5f),
				new Vector3 (146.6f, 2.4f, -5f)
            };
        }
    }

    public override Vector3[] AnimalScales
    {
        get
        {
            // Only the fourth animal is scaled down to 0.5; the others range from 0.6 to 0.8.
            return new Vector3[] {
				new Vector3 (0.6f, 0.6f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.5f, 0.5f, 1f),
				new Vector3 (0.78f, 0.78f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.7f, 0.7f, 1f),
				new Vector3 (0.8f, 0.8f, 1f),
				new Vector3 (0.7f, 0.7f, 1f)
            };
        }
    }

    public override Vector2[] AnimalColliderSize
    {
        get
        {
            // The fourth collider, at 10.75 by 11.5, is far larger than the rest, which stay
            // between about 3.5 and 6.8 on each side.
            return new Vector2[] {
				new Vector2 (4.56f, 6.34f),
				new Vector2 (5.64f, 4.98f),
				new Vector2 (6.04f, 5.64f),
				new Vector2 (10.75f, 11.5f),
				new Vector2 (3.52f, 5.23f),
				new Vector2 (6.07f, 6.78f),
				new Vector2 (5.85f, 4.95f),
				new Vector2 (4.42f, 5.12f),
				new Vector2 (5.3f, 4.79f),
				new Vector2 (3.53f, 5.4f)
            };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            return new Vector2[] {
				new Vector2 (4.02f, -3.92f),
				new Vector2 (-3.91f, -0.79f),
				new Vector2 (-0.26f, 0.2f),
				new Vector2 (8.12f, -7.69f),
				new Vector2 (4.58f, -4.21f),
				new Vector2 (5.57f, -6.63f),
				new Vector2 (3.89f, -4.9f),
				new Vector2 (-0.16f, 0.19f),
				new Vector2 (0.36f, -0.3f),
				new Vector2 (0.065f, -2.46f)
            };
        }
    }

	/// <summary>
	/// This is the same 16.6 as ForestAreaView.GetXOffset; the other four values belong to this
	/// class alone.
	/// </summary>
	public override float GetXOffset() {
		return 16.6f;
	}

	protected override float FirstAnimalShift() {
		return 2.3f;
	}

	public override float GetFairOffset() {
		return 36.2f;
	}

	public override float GetNextLocationOffset() {
		return -41.06f;
	}

	public override float GetPrevLocationMoveValue() {
		return 41.85f;
	}
}
