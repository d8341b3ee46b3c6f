/*
 * Plays animal sounds for an area, choosing between a per-action clip played with a stored delay
 * and a generic per-animal clip. Eight static tables, one per area, map a key of animal name
 * followed by action index to a delay in seconds, and a ninth maps animal names to trivia clip
 * names. InitAreaSounds builds all of them and SoundService.Init calls it, so the play methods
 * work only after that call. Paths are built from SoundService's AnimalsSFXDirect, AnimalSound and
 * AnimalActionSound formats and played through SoundService, which returns the clip length or 0.
 */
using System.Collections.Generic;
using Velterel.Model;

namespace Velterel.Service
{
    public class SoundsDelay
    {
        /// <summary>
        /// Keys join animal name and action index with no separator, such as Crab1; a key being
        /// present makes PlaySoundWithDelay use that action's clip, and its value is the delay
        /// passed to the controller.
        /// </summary>
        private static Dictionary<string, float> _jungleArea;
        private static Dictionary<string, float> _farmArea;
        private static Dictionary<string, float> _homeArea;
        private static Dictionary<string, float> _forestArea;
        private static Dictionary<string, float> _insectsArea;
        private static Dictionary<string, float> _birdsArea;
        private static Dictionary<string, float> _seaArea;
        private static Dictionary<string, float> _iceArea;
        
        /// <summary>
        /// Maps a bare animal name, with no index, to a full clip file name used when the trivia
        /// lookup finds no generic clip.
        /// </summary>
        private static Dictionary<string, string> _triviaSoundsConfig;
        
        /// <summary>
        /// New dictionaries are created on every call before filling, so running it again rebuilds
        /// the tables instead of failing on Dictionary.Add's duplicate-key exception.
        /// </summary>
        public static void InitAreaSounds()
        {
            _jungleArea = new Dictionary<string, float>();
            _farmArea = new Dictionary<string, float>();
            _homeArea = new Dictionary<string, float>();
            _forestArea = new Dictionary<string, float>();
            _insectsArea = new Dictionary<string, float>();
            _birdsArea = new Dictionary<string, float>();
            _seaArea = new Dictionary<string, float>();
            _iceArea = new Dictionary<string, float>();

            _triviaSoundsConfig = new Dictionary<string, string>();
            
            InitSeaSoundsDelays();
            InitJungleSoundsDelays();
            InitInsectsSoundsDelays();
            InitIceSoundsDelays();
            InitHomeSoundsDelays();
            InitForestSoundsDelays();
            InitFarmSoundsDelays();
            InitBirdsSoundsDelays();
            InitTriviaSounds();
        }

        /// <summary>
        /// Returns the length of whichever clip was played, or 0 if none was found; the delay is
        /// not added to it.
        /// </summary>
        public static float PlaySoundWithDelay(string animalName, int actionIndex, Area area)
        {
            Dictionary<string, float> dict = GetDictByArea(area);
            float delay = 0f;
            float length = 0f;
            // Area Sea, animal Crab and index 1 look up Crab1, which is present with delay 0.
            bool found = dict.TryGetValue(animalName + actionIndex, out delay);
            if (found)
            {
                // That example resolves to AnimalsSFX/Sea/sfx_Sea_Crab_Action1, which SoundService
                // loads from Sounds/SFX/.
                string soundName = string.Format(SoundService.AnimalsSFXDirect + area + "/" + SoundService.AnimalActionSound, area, animalName, actionIndex);
                length = PlaySoundWithDelay( soundName, delay);
            }
            else
            {
                // The fallback ignores actionIndex and plays at once: Sea and Octopus with index 1
                // (no Octopus1 key) give AnimalsSFX/Sea/sfx_animal_SeaOctopus.
                string soundName = string.Format(SoundService.AnimalsSFXDirect + SoundService.AnimalSound, area, area + animalName);
                length = SoundService.PlaySoundAndGetLength(soundName, SoundService.SoundType.SFX);
            }

            return length;
        }

        /// <summary>
        /// Tries the generic animal clip first, then a configured trivia clip, then the animal's
        /// Action0 clip, stopping at the first stage that yields a length.
        /// </summary>
        public static float PlayTriviaAnimalSound(string animalName, Area area)
        {
            float delay = 0f;
            float length = 0f;

            string soundName = string.Format(SoundService.AnimalsSFXDirect + SoundService.AnimalSound, area, area + animalName);
            length = SoundService.PlaySoundAndGetLength(soundName, SoundService.SoundType.SFX);

            // A length of 0 means the generic clip was not found; PlaySoundAndGetLength has
            // already logged the missing path.
            if (length == 0)
            {
                string triviaSoundCustomAction;
                bool found = _triviaSoundsConfig.TryGetValue(animalName, out triviaSoundCustomAction);
                if (found)
                {
                    // The configured name is used as stored and only the folder comes from area,
                    // so Bat in Forest gives AnimalsSFX/Forest/sfx_Forest_Bat_Action1.
                    soundName = SoundService.AnimalsSFXDirect + area + "/" + triviaSoundCustomAction;
                    length = PlaySoundWithDelay(soundName, delay);
                }
                else
                {
                    // Action index 0 is fixed here: Sea and Crab give
                    // AnimalsSFX/Sea/sfx_Sea_Crab_Action0.
                    soundName = string.Format(SoundService.AnimalsSFXDirect + area + "/" + SoundService.AnimalActionSound, area, animalName, 0);
                    length = PlaySoundWithDelay(soundName, delay);
                }
            }
            
            return length;
        }

        /// <summary>
        /// An Area value not listed falls back to the jungle table, while the caller still builds
        /// paths with the area it was given.
        /// </summary>
        private static Dictionary<string, float> GetDictByArea(Area area)
        {
            switch (area)
            {
                case Area.Jungle:
                    return _jungleArea;
                case Area.Farm:
                    return _farmArea;
                case Area.Forest:
                    return _forestArea;
                case Area.Home:
                    return _homeArea;
                case Area.Insects:
                    return _insectsArea;
                case Area.Birds:
                    return _birdsArea;
                case Area.Sea:
                    return _seaArea;
                case Area.Ice:
                    return _iceArea;
                default:
                    return _jungleArea;
            }
        }

        /// <summary>
        /// Plays under the SFX type with the default source index -1 and no looping.
        /// </summary>
        private static float PlaySoundWithDelay(string soundName, float delay)
        {
            float length = SoundService.PlaySoundWithDelay(soundName, SoundService.SoundType.SFX, delay);
            return length;
        }

        /// <summary>
        /// Every Sea delay is 0, so action clips start at once; which actions use a dedicated clip
        /// depends only on the keys, so Octopus1 falls back to the generic clip.
        /// </summary>
        private static void InitSeaSoundsDelays()
        {
            _seaArea.Add("Blowfish0", 0f);
            _seaArea.Add("Blowfish2", 0f);
            _seaArea.Add("Crab0", 0f);
            _seaArea.Add("Crab1", 0f);
            _seaArea.Add("Crab2", 0f);
            _seaArea.Add("Dolphin0", 0f);
            _seaArea.Add("Dolphin1", 0f);
            _seaArea.Add("Dolphin2", 0f);
            _seaArea.Add("Octopus0", 0f);
            _seaArea.Add("SeaHorse0", 0f);
            _seaArea.Add("SeaHorse1", 0f);
            _seaArea.Add("SeaHorse2", 0f);
            _seaArea.Add("Star1", 0f);
            _seaArea.Add("Star2", 0f);
            _seaArea.Add("Stingray0", 0f);
            _seaArea.Add("Stingray2", 0f);
            _seaArea.Add("SwordFish0", 0f);
            _seaArea.Add("SwordFish1", 0f);
            _seaArea.Add("SwordFish2", 0f);
            _seaArea.Add("Turtle0", 0f);
            _seaArea.Add("Turtle2", 0f);
        }

        private static void InitJungleSoundsDelays()
        {
            _jungleArea.Add("Bear2", 0f);
            _jungleArea.Add("Bear1", 0f);
            _jungleArea.Add("Crocodile0", 0f);
            _jungleArea.Add("Crocodile1", 0f);
            _jungleArea.Add("Crocodile2", 0f);
            _jungleArea.Add("Elephant1", 0f);
            _jungleArea.Add("Elephant2", 0f);
            _jungleArea.Add("Giraffe0", 0f);
            _jungleArea.Add("Giraffe1", 0f);
            _jungleArea.Add("Giraffe2", 0f);
            _jungleArea.Add("Gorilla0", 0f);
            _jungleArea.Add("Gorilla2", 0f);
            _jungleArea.Add("Hippo0", 0f);
            _jungleArea.Add("Monkey0", 0f);
            _jungleArea.Add("Monkey1", 0f);
            _jungleArea.Add("Monkey2", 0f);
            _jungleArea.Add("Snake1", 0f);
            _jungleArea.Add("Tiger0", 0f);
            _jungleArea.Add("Tiger1", 0f);
            _jungleArea.Add("Tiger2", 0f);
            _jungleArea.Add("Lion2", 0f);
        }

        private static void InitInsectsSoundsDelays()
        {
            _insectsArea.Add("Ant0", 0f);
            _insectsArea.Add("Ant1", 0f);
            _insectsArea.Add("Ant2", 0f);
            _insectsArea.Add("Bee1", 0f);
            _insectsArea.Add("Centipede0", 0f);
            _insectsArea.Add("Centipede1", 0f);
            _insectsArea.Add("Centipede2", 0f);
            _insectsArea.Add("Cricket0", 0f);
            _insectsArea.Add("Fly0", 0f);
            _insectsArea.Add("Fly1", 0f);
            // These SeaHorse keys apply only when the area is Insects; the Sea table holds its
            // own.
            _insectsArea.Add("SeaHorse1", 0f);
            _insectsArea.Add("SeaHorse2", 0f);
            _insectsArea.Add("Grasshopper0", 0f);
            _insectsArea.Add("Grasshopper1", 0f);
            _insectsArea.Add("Grasshopper2", 0f);
            _insectsArea.Add("Mosquito0", 0f);
            _insectsArea.Add("Mosquito1", 0f);
            _insectsArea.Add("Spider0", 0f);
            _insectsArea.Add("Spider1", 0f);
            _insectsArea.Add("Spider2", 0f);
        }

        /// <summary>
        /// Blank lines group keys by animal; all delays are 0.
        /// </summary>
        private static void InitIceSoundsDelays()
        {
            _iceArea.Add("Deer1", 0f);

            _iceArea.Add("ArcticFox1", 0f);
            _iceArea.Add("ArcticFox2", 0f);
            _iceArea.Add("ArcticFox0", 0f);

            _iceArea.Add("Orca0", 0f);
            _iceArea.Add("Orca2", 0f);

            _iceArea.Add("PolarBear1", 0f);

            _iceArea.Add("Reindeer0", 0f);

            _iceArea.Add("Seal2", 0f);

            _iceArea.Add("SnowshoeHare1", 0f);
            _iceArea.Add("SnowshoeHare2", 0f);

            _iceArea.Add("Walrus2", 0f);

            _iceArea.Add("Whale1", 0f);
            _iceArea.Add("Whale2", 0f);
        }

        private static void InitHomeSoundsDelays()
        {
            _homeArea.Add("Bird1", 0f);
            _homeArea.Add("Cat1", 0f);
            _homeArea.Add("Cat2", 0f);
            _homeArea.Add("Dog1", 0f);
            _homeArea.Add("Dog2", 0f);
            _homeArea.Add("Frog0", 0f);
            _homeArea.Add("Frog1", 0f);
            _homeArea.Add("Frog2", 0f);
            _homeArea.Add("Iguana0", 0f);
            _homeArea.Add("Iguana1", 0f);
            _homeArea.Add("Iguana2", 0f);
            _homeArea.Add("Mouse0", 0f);
            _homeArea.Add("Mouse2", 0f);
            _homeArea.Add("Rabbit0", 0f);
            _homeArea.Add("Rabbit1", 0f);
            _homeArea.Add("Snail1", 0f);
            _homeArea.Add("Turtle0", 0f);
            _homeArea.Add("Turtle2", 0f);
        }

        private static void InitForestSoundsDelays()
        {
            _forestArea.Add("Bat1", 0f);
            _forestArea.Add("Bat2", 0f);
            _forestArea.Add("Beaver0", 0f);
            _forestArea.Add("Beaver1", 0f);
            _forestArea.Add("Deer1", 0f);
            _forestArea.Add("Fox1", 0f);
            _forestArea.Add("Fox2", 0f);
            _forestArea.Add("Koala2", 0f);
            _forestArea.Add("Raccoon0", 0f);
            _forestArea.Add("Raccoon1", 0f);
            _forestArea.Add("Raccoon2", 0f);
            _forestArea.Add("Skunk2", 0f);
            _forestArea.Add("Woodpecker0", 0f);
            _forestArea.Add("Woodpecker1", 0f);
            _forestArea.Add("Woodpecker2", 0f);
        }

        private static void InitFarmSoundsDelays()
        {
            _farmArea.Add("Chick0", 0f);
            _farmArea.Add("Chick1", 0f);
            _farmArea.Add("Chicken0", 0f);
            _farmArea.Add("Chicken1", 0f);
            _farmArea.Add("Chicken2", 0f);
            _farmArea.Add("Cow0", 0f);
            _farmArea.Add("Cow1", 0f);
            _farmArea.Add("Duckling1", 0f);
            _farmArea.Add("Duckling2", 0f);
            _farmArea.Add("Horse1", 0f);
            _farmArea.Add("Peacock2", 0f);
            _farmArea.Add("Pig0", 0f);
            _farmArea.Add("Pig1", 0f);
            _farmArea.Add("Sheep1", 0f);
        }

        private static void InitBirdsSoundsDelays()
        {
            _birdsArea.Add("Crow1", 0f);
            _birdsArea.Add("Eagle0", 0f);
            _birdsArea.Add("Hawk2", 0f);
            _birdsArea.Add("Seagull2", 0f);
            _birdsArea.Add("Toucan0", 0f);
            _birdsArea.Add("Toucan1", 0f);
        }

        /// <summary>
        /// Each value already carries its own area and action, such as Star mapping to its Action2
        /// clip, unlike the fixed Action0 fallback.
        /// </summary>
        private static void InitTriviaSounds() {
            _triviaSoundsConfig.Add("Bat", "sfx_Forest_Bat_Action1");
            _triviaSoundsConfig.Add("Snail", "sfx_Home_Snail_Action1");
            _triviaSoundsConfig.Add("Iguana", "sfx_Home_Iguana_Action1");
            _triviaSoundsConfig.Add("Dolphin", "sfx_Sea_Dolphin_Action1");
            _triviaSoundsConfig.Add("Star", "sfx_Sea_Star_Action2");
            _triviaSoundsConfig.Add("SnowshoeHare", "sfx_Ice_SnowshoeHare_Action1");
        }
    }
}
