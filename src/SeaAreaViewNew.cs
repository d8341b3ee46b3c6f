/*
 * Supplies the sea area's fixed layout data to BaseAreaViewNew. It provides ten animals whose
 * name, position, scale, collider size and collider offset share the same index, plus scalar
 * offsets for scrolling and moving between locations. Each array getter builds a new array on
 * every read, so a caller can change the result without affecting later reads. Names pass through
 * FixAnimalName unchanged.
 */
using UnityEngine;

public class SeaAreaViewNew : BaseAreaViewNew
{
    /// <summary>
    /// This index order is the one every other per-animal array must follow, from the dolphin at
    /// index 0 to the stingray at index 9.
    /// </summary>
    public override string[] AnimalNames
    {
        get { return new string[] {
            Velterel.Constants.BoneAnimations.Names.SeaDolphin,
            Velterel.Constants.BoneAnimations.Names.SeaSeaHorse,
            Velterel.Constants.BoneAnimations.Names.SeaSwordFish,
            Velterel.Constants.BoneAnimations.Names.SeaStar,
            Velterel.Constants.BoneAnimations.Names.SeaCrab,
            Velterel.Constants.BoneAnimations.Names.SeaTurtle,
            Velterel.Constants.BoneAnimations.Names.SeaBlowFish,
            Velterel.Constants.BoneAnimations.Names.SeaShark,
            Velterel.Constants.BoneAnimations.Names.SeaOctopus,
            Velterel.Constants.BoneAnimations.Names.SeaStingray
        }; }
    }

    /// <summary>
    /// X grows with index, from -15.13 for the first animal to 114.5 for the last. Only indices 2
    /// and 6 leave z 0, with 1 and -1.
    /// </summary>
    public override Vector3[] AnimalPositions
    {
        get { return new Vector3[] {
            new Vector3(-15.13f,  5.21f, 0f),
            new Vector3(5.50f,    2.72f, 0f),
            new Vector3(22.40f,  -0.03f, 1f),
            new Vector3(34.80f,  -1.35f, 0f),
            new Vector3(44.10f,   4.18f, 0f),
            new Vector3(56.80f,   4.30f, 0f),
            new Vector3(75.00f,  -0.78f, -1f),
            new Vector3(88.10f,   0.49f, 0f),
            new Vector3(101.20f, -0.20f, 0f),
            new Vector3(114.50f, -0.10f, 0f)
        }; }
    }

    /// <summary>
    /// Z stays 1 in every entry, so only x and y are scaled; for example, index 1 draws at 80
    /// percent.
    /// </summary>
    public override Vector3[] AnimalScales
    {
        get { return new Vector3[] {
            new Vector3(1f, 1f, 1f),
            new Vector3(.8f, .8f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(.8f, .8f, 1f),
            new Vector3(.9f, .9f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f),
            new Vector3(1f, 1f, 1f)
        }; }
    }

    /// <summary>
    /// The collider sizes and offsets here are the same, entry for entry, as those in SeaAreaView.
    /// </summary>
    public override Vector2[] AnimalColliderSize
    {
        get
        {
            return new Vector2[]
            {
                new Vector2(7.14f, 3.8f),
                new Vector2(3.83f, 6.06f),
                new Vector2(7.09f, 3.05f),
                new Vector2(4.74f, 3.78f),
                new Vector2(4.65f, 3.58f),
                new Vector2(4.41f, 2.2f),
                new Vector2(4.12f, 2.47f),
                new Vector2(6.8f, 3.4f),
                new Vector2(5.45f, 6.61f),
                new Vector2(6.34f, 2.43f)
            };
        }
    }

    public override Vector2[] AnimalColliderOffset
    {
        get
        {
            return new Vector2[]
            {
                new Vector2(10f, -6.67f),
                new Vector2(3.06f, -3.77f),
                new Vector2(-0.94f, -0.02f),
                new Vector2(-0.04f, -1.53f),
                new Vector2(3.98f, -4.26f),
                new Vector2(3.89f, -4.5f),
                new Vector2(-0.6f, -1.01f),
                new Vector2(0 , -0.2f),
                new Vector2(-0.13f, -0.03f),
                new Vector2(-0.2f, -0.27f)
            };
        }
    }

    public override float GetXOffset()
    {
        return 13.3f;
    }

    protected override float FirstAnimalShift()
    {
        return 5.55f;
    }

    /// <summary>
    /// The fair offset is 38.95 here against 33 in SeaAreaView, while GetXOffset is 13.3 in both.
    /// </summary>
    public override float GetFairOffset()
    {
        return 38.95f;
    }

    public override float GetPrevLocationMoveValue()
    {
        return 37.45f;
    }

    public override float GetNextLocationOffset()
    {
        return -42.05f;
    }

    /// <summary>
    /// The name is returned as given whatever the index, so no sea animal gets a different name.
    /// </summary>
    public override string FixAnimalName(int animalIndex, string animalName)
    {
        return animalName;
    }
}
