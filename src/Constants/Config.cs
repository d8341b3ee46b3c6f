using System;
using UnityEngine;
using Velterel.Model;

namespace Velterel.Constants
{
    public static class Config
    {
        // Store licence key: never filled in this build.
        public const string GOOGLE_PUBLIC_KEY = "";

        // The only area that is open without a purchase.
        public static readonly string FreeArea = Area.Jungle.ToString();

        // Debug switch: when on, a click on an animal skips its animation.
        public const bool SKIP_CLICK_ON_ANIMAL = false;

        // Random.value at or above this skips the language and kid screens on the first launch.
        public const float FirstLaunghRndValue = 1f;

        public const float FadingDuration = 0.3f;
        public const float TutorialSkipTime = 10f;

        // Part of the screen width a touch must move to count as a drag.
        public const float InterpretedAsDragFactor = 0.02f;

        public const float GameCoverDuration = 3f;
        public const float GameCoverDelay = 0.5f;
        public const float ConfirmLanguageDuration = 5f;
        public const float ConfirmLanguageDelay = 0.5f;
        public const float ChooseUserDuration = 5f;
        public const float ChooseUserDelay = 0.5f;

        // Music level of AudioObjectController.
        public const float MusicVolume = 0.5f;

        public static readonly string[] InternetCheckLinks = { "https://www.google.com", "https://www.apple.com" };

        public static readonly string[] NumbersList = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

        public static int LAUNCH_NUMBER;
        public static bool IS_FIRST_LAUNCH;
        public static bool IS_OFFER_DAY;
        public static bool FarmAndIceWasShowedByMoving;
        public static bool WasTriviaSoundPlayed;

        private static readonly Color[] AreaColors =
        {
            new Color(0.2f, 0.6f, 0.2f),
            new Color(0.85f, 0.55f, 0.2f),
            new Color(0.15f, 0.45f, 0.25f),
            new Color(0.95f, 0.45f, 0.45f),
            new Color(0.9f, 0.75f, 0.1f),
            new Color(0.3f, 0.7f, 0.95f),
            new Color(0.1f, 0.4f, 0.8f),
            new Color(0.55f, 0.8f, 0.95f),
        };

        public static bool IsAreaLocked(Area area)
        {
            return PurchasesModel.IsAreaLocked(area.ToString());
        }

        public static string[] GetAreaAnimals(string area)
        {
            switch ((Area)Enum.Parse(typeof(Area), area))
            {
                case Area.Jungle:
                    return Enum.GetNames(typeof(JungleAnimals));
                case Area.Farm:
                    return Enum.GetNames(typeof(FarmAnimals));
                case Area.Forest:
                    return Enum.GetNames(typeof(ForestAnimals));
                case Area.Home:
                    return Enum.GetNames(typeof(HomeAnimals));
                case Area.Insects:
                    return Enum.GetNames(typeof(InsectsAnimals));
                case Area.Birds:
                    return Enum.GetNames(typeof(BirdsAnimals));
                case Area.Sea:
                    return Enum.GetNames(typeof(SeaAnimals));
                default:
                    return Enum.GetNames(typeof(IceAnimals));
            }
        }

        public static Color GetAreaColor(string area)
        {
            return AreaColors[(int)Enum.Parse(typeof(Area), area)];
        }

        // The birds' Tucan is played by the parrot (see BoneAnimations.MetaData), so it speaks with the parrot's voice-over.
        public static string GetCorrectVOSoundName(string animalName)
        {
            return animalName == BirdsAnimals.Tucan.ToString() ? HomeAnimals.Parrot.ToString() : animalName;
        }

        public static string GetMinigameName(MiniGame miniGame)
        {
            return LocalizationModel.GetStringFor(miniGame.ToString());
        }

        public static float GetSoundVolumeForLanguage()
        {
            return MusicVolume;
        }
    }
}
