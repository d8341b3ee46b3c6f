/*
 * Holds the folder paths and setup data for bone animations. The outer class builds folder
 * prefixes by string concatenation when the type initializes. Names supplies the string keys.
 * MetaData maps each key to an armature name, a skeleton name and up to three animation names.
 * Callers pass a Names value to MetaData.GetFor, which fills a shared static dictionary on its
 * first call and then looks the key up. Records are added only during that first fill, so the Add
 * calls in InitIfNotYet fix the set of valid keys.
 */
using System.Collections.Generic;

namespace Velterel.Constants {
    /// <summary>
    /// Static holder that is never instantiated; all members are reached through the type name. Its
    /// fields are static but not readonly, so any code can reassign them at run time.
    /// </summary>
    public static class BoneAnimations {
        /// <summary>
        /// Root prefix ending in a slash, so each folder below is formed by plain appending, with
        /// no separator logic. Static field initializers run in textual order, so this line has to
        /// stay above the fields that read it. If it moved below them, they would see null and keep
        /// only their own suffix: null + "Tutorial/" gives "Tutorial/".
        /// </summary>
        public static string Directory = "BoneAnimations/";
        /// <summary>
        /// Resolves to "BoneAnimations/Tutorial/". The value is computed once, when the type
        /// initializes. Reassigning Directory later changes neither this field nor any other
        /// derived folder.
        /// </summary>
        public static string Tutorial = Directory + "Tutorial/";
        /// <summary>
        /// Resolves to "BoneAnimations/MainMenu/". Like every folder here it keeps the trailing
        /// slash, so a caller can append a file or subfolder name directly.
        /// </summary>
        public static string MainMenuDirectory = Directory + "MainMenu/";
        /// <summary>
        /// Resolves to "BoneAnimations/Collectibles/".
        /// </summary>
        public static string CollectiblesDirectory = Directory + "Collectibles/";
        /// <summary>
        /// Resolves to "BoneAnimations/MiniGames/".
        /// </summary>
        public static string MiniGamesDirectory = Directory + "MiniGames/";
        /// <summary>
        /// Resolves to "BoneAnimations/Animals/".
        /// </summary>
        public static string AnimalsDirectory = Directory + "Animals/";
        /// <summary>
        /// Resolves to "BoneAnimations/EasterEggs/".
        /// </summary>
        public static string EasterEggsDirectory = Directory + "EasterEggs/";
        /// <summary>
        /// Resolves to "BoneAnimations/Outro/".
        /// </summary>
        public static string OutroDirectory = Directory + "Outro/";
        /// <summary>
        /// Resolves to "BoneAnimations/Support/". The missing space before the literal does not
        /// change the result.
        /// </summary>
        public static string SupportDirectory = Directory +"Support/";

        /// <summary>
        /// String keys for MetaData.GetFor. The dictionary is keyed on the field values, not the
        /// field names. Name and value usually match, but the Outro fields do not: OutroSplash
        /// holds "Splash". The fields are mutable statics that InitIfNotYet reads when it runs. A
        /// value changed before the first GetFor call becomes the key. A value changed after it no
        /// longer finds its record.
        /// </summary>
        public static class Names {
            /// <summary>
            /// First group: non-animal characters and cues. The lookup uses the value
            /// "Parental_Scott", which differs from the field name by its underscore.
            /// </summary>
            public static string ParentalScott = "Parental_Scott";
            public static string Right = "Right";
            public static string Hint = "Hint";
            /// <summary>
            /// EmmaLevel4 and ScottLevel4 are the only keys whose record has a non-empty
            /// MistakeAnimationName.
            /// </summary>
            public static string EmmaLevel4 = "EmmaLevel4";
            public static string ScottLevel4 = "ScottLevel4";

            /// <summary>
            /// Animal keys are the scene group name followed by the animal, e.g. "JungleLion". Each
            /// animal group here has a matching block of Idle-only records in InitIfNotYet.
            /// </summary>
            public static string JungleLion = "JungleLion";
            public static string JungleBear = "JungleBear";
            public static string JungleMonkey = "JungleMonkey";
            public static string JungleCrocodile = "JungleCrocodile";
            public static string JungleHippo = "JungleHippo";
            public static string JungleTiger = "JungleTiger";
            public static string JungleGiraffe = "JungleGiraffe";
            public static string JungleGorilla = "JungleGorilla";
            public static string JungleElephant = "JungleElephant";
            public static string JungleSnake = "JungleSnake";
            /// <summary>
            /// Home animals, ten keys, registered in their own block below.
            /// </summary>
            public static string HomeDog = "HomeDog";
            public static string HomeMouse = "HomeMouse";
            public static string HomeCanary = "HomeCanary";
            public static string HomeTurtle = "HomeTurtle";
            public static string HomeRabbit = "HomeRabbit";
            public static string HomeCat = "HomeCat";
            public static string HomeParrot = "HomeParrot";
            public static string HomeSnail = "HomeSnail";
            public static string HomeIguana = "HomeIguana";
            public static string HomeFrog = "HomeFrog";

            /// <summary>
            /// Farm animals, ten keys. FarmChick and FarmChicken are separate keys with separate
            /// records.
            /// </summary>
            public static string FarmCow = "FarmCow";
            public static string FarmChicken = "FarmChicken";
            public static string FarmHorse = "FarmHorse";
            public static string FarmSheep = "FarmSheep";
            public static string FarmChick = "FarmChick";
            public static string FarmPeacock = "FarmPeacock";
            public static string FarmDuckling = "FarmDuckling";
            public static string FarmRooster = "FarmRooster";
            public static string FarmPig = "FarmPig";
            public static string FarmPigeon = "FarmPigeon";

            /// <summary>
            /// Sea has eleven keys, where the other animal groups have ten. SeaWeed is listed with
            /// the animals here and gets the same Idle-only setup.
            /// </summary>
            public static string SeaBlowFish = "SeaBlowFish";
            public static string SeaCrab = "SeaCrab";
            public static string SeaDolphin = "SeaDolphin";
            public static string SeaOctopus = "SeaOctopus";
            public static string SeaSeaHorse = "SeaSeaHorse";
            public static string SeaShark = "SeaShark";
            public static string SeaStar = "SeaStar";
            public static string SeaWeed = "SeaWeed";
            public static string SeaStingray = "SeaStingray";
            public static string SeaSwordFish = "SeaSwordFish";
            public static string SeaTurtle = "SeaTurtle";
            
            /// <summary>
            /// Forest animals, ten keys. ForestSpider further down is a prop key, distinct from
            /// InsectsSpider.
            /// </summary>
            public static string ForestBat = "ForestBat";
            public static string ForestBeaver = "ForestBeaver";
            public static string ForestDeer = "ForestDeer";
            public static string ForestFox = "ForestFox";
            public static string ForestKoala = "ForestKoala";
            public static string ForestOwl = "ForestOwl";
            public static string ForestPanda = "ForestPanda";
            public static string ForestRaccoon = "ForestRaccoon";
            public static string ForestSkunk = "ForestSkunk";
            public static string ForestWoodpecker = "ForestWoodpecker";

            /// <summary>
            /// Birds, ten keys, including two separate toucan-like entries.
            /// </summary>
            public static string BirdsCondor = "BirdsCondor";
            public static string BirdsCrow = "BirdsCrow";
            public static string BirdsEagle = "BirdsEagle";
            public static string BirdsFlamingo = "BirdsFlamingo";
            public static string BirdsHawk = "BirdsHawk";
            public static string BirdsHeron = "BirdsHeron";
            public static string BirdsPelican = "BirdsPelican";
            public static string BirdsSeagull = "BirdsSeagull";
            public static string BirdsToucan = "BirdsToucan";
            /// <summary>
            /// BirdsToucan and BirdsTucan are two keys with different values. In InitIfNotYet,
            /// BirdsTucan reuses the armature and skeleton names registered for HomeParrot
            /// ("parrot_clip", "Parrot"), while BirdsToucan has its own.
            /// </summary>
            public static string BirdsTucan = "BirdsTucan";
            
            /// <summary>
            /// Insects, ten keys; InitIfNotYet adds them in a different order, which has no effect
            /// on lookups by key.
            /// </summary>
            public static string InsectsBee = "InsectsBee";
            public static string InsectsMosquito = "InsectsMosquito";
            public static string InsectsFly = "InsectsFly";
            public static string InsectsAnt = "InsectsAnt";
            public static string InsectsGrasshopper = "InsectsGrasshopper";
            public static string InsectsCentipede = "InsectsCentipede";
            public static string InsectsDragonfly = "InsectsDragonfly";
            public static string InsectsCricket = "InsectsCricket";
            public static string InsectsBeetle = "InsectsBeetle";
            public static string InsectsSpider = "InsectsSpider";

            /// <summary>
            /// Ice animals, ten keys.
            /// </summary>
            public static string IceSeal = "IceSeal";
            public static string IceSnowshoeHare = "IceSnowshoeHare";
            public static string IceReindeer = "IceReindeer";
            public static string IceArcticFox = "IceArcticFox";
            public static string IceSeaLion = "IceSeaLion";
            public static string IcePolarBear = "IcePolarBear";
            public static string IceWhale = "IceWhale";
            public static string IceOrca = "IceOrca";
            public static string IceWalrus = "IceWalrus";
            public static string IcePenguin = "IcePenguin";

            /// <summary>
            /// Easter-egg keys are numbered per scene from 1; in Names only Jungle and Ice have
            /// them.
            /// </summary>
            public static string JungleEasterEgg1 = "JungleEasterEgg1";
            public static string JungleEasterEgg2 = "JungleEasterEgg2";
            public static string IceEasterEgg1 = "IceEasterEgg1";
            public static string IceEasterEgg2 = "IceEasterEgg2";

            /// <summary>
            /// Scene props, two each for Farm, Forest, Home, Insects, Birds and Sea. InitIfNotYet
            /// gives each one an Idle base animation plus an "Action1" success animation, unlike
            /// the plain animals, which get only Idle.
            /// </summary>
            public static string FarmCorn = "FarmCorn";
            public static string FarmTractor = "FarmTractor";
            public static string ForestMoleGrass = "ForestMoleGrass";
            public static string ForestSpider = "ForestSpider";
            public static string HomeMagicBox = "HomeMagicBox";
            public static string HomeMollWall = "HomeMollWall";
            public static string InsectsBaloon = "InsectsBaloon";
            public static string InsectsFoot = "InsectsFoot";
            public static string BirdsKite = "BirdsKite";
            public static string BirdsRedBird = "BirdsRedBird";
            public static string SeaSubmarine = "SeaSubmarine";
            public static string SeaTreasure = "SeaTreasure";
            
            /// <summary>
            /// These values drop the Outro prefix that the field names carry, so the keys are
            /// "Splash", "Gift" and "Smoke". A new key elsewhere with one of those plain values
            /// would collide with these in the dictionary and make Add throw.
            /// </summary>
            public static string OutroSplash = "Splash";
            public static string OutroGift = "Gift";
            public static string OutroSmoke = "Smoke";

            /// <summary>
            /// Collectible keys put "Collectible" in front of the matching animal key, e.g.
            /// "CollectibleJungleLion". Each has its own record, separate from the animal of the
            /// same name, with a different armature and a lowercase "idle" base animation.
            /// </summary>
            public static string CollectibleJungleLion = "CollectibleJungleLion";
            public static string CollectibleJungleMonkey = "CollectibleJungleMonkey";
            public static string CollectibleJungleCrocodile = "CollectibleJungleCrocodile";
            public static string CollectibleJungleHippo = "CollectibleJungleHippo";
            public static string CollectibleJungleGorilla = "CollectibleJungleGorilla";
            public static string CollectibleJungleGiraffe = "CollectibleJungleGiraffe";
            public static string CollectibleJungleElephant = "CollectibleJungleElephant";
            public static string CollectibleJungleTiger = "CollectibleJungleTiger";
            public static string CollectibleJungleBear = "CollectibleJungleBear";
            public static string CollectibleJungleSnake = "CollectibleJungleSnake";
            public static string CollectibleFarmCow = "CollectibleFarmCow";
            public static string CollectibleFarmHorse = "CollectibleFarmHorse";
            public static string CollectibleFarmPig = "CollectibleFarmPig";
            public static string CollectibleFarmChicken = "CollectibleFarmChicken";
            public static string CollectibleFarmSheep = "CollectibleFarmSheep";
            public static string CollectibleFarmPigeon = "CollectibleFarmPigeon";
            public static string CollectibleFarmRooster = "CollectibleFarmRooster";
            public static string CollectibleFarmPeacock = "CollectibleFarmPeacock";
            public static string CollectibleFarmChick = "CollectibleFarmChick";
            public static string CollectibleFarmDuckling = "CollectibleFarmDuckling";
            public static string CollectibleForestOwl = "CollectibleForestOwl";
            public static string CollectibleForestDeer = "CollectibleForestDeer";
            public static string CollectibleForestWoodpecker = "CollectibleForestWoodpecker";
            public static string CollectibleForestBeaver = "CollectibleForestBeaver";
            public static string CollectibleForestFox = "CollectibleForestFox";
            public static string CollectibleForestKoala = "CollectibleForestKoala";
            public static string CollectibleForestRaccoon = "CollectibleForestRaccoon";
            public static string CollectibleForestBat = "CollectibleForestBat";
            public static string CollectibleForestPanda = "CollectibleForestPanda";
            public static string CollectibleForestSkunk = "CollectibleForestSkunk";
            public static string CollectibleHomeDog = "CollectibleHomeDog";
            public static string CollectibleHomeCat = "CollectibleHomeCat";
            public static string CollectibleHomeMouse = "CollectibleHomeMouse";
            public static string CollectibleHomeCanary = "CollectibleHomeCanary";
            public static string CollectibleHomeRabbit = "CollectibleHomeRabbit";
            public static string CollectibleHomeSnail = "CollectibleHomeSnail";
            public static string CollectibleHomeIguana = "CollectibleHomeIguana";
            public static string CollectibleHomeParrot = "CollectibleHomeParrot";
            public static string CollectibleHomeFrog = "CollectibleHomeFrog";
            public static string CollectibleHomeTurtle = "CollectibleHomeTurtle";
            public static string CollectibleInsectsBee = "CollectibleInsectsBee";
            public static string CollectibleInsectsMosquito = "CollectibleInsectsMosquito";
            public static string CollectibleInsectsFly = "CollectibleInsectsFly";
            public static string CollectibleInsectsAnt = "CollectibleInsectsAnt";
            public static string CollectibleInsectsGrasshopper = "CollectibleInsectsGrasshopper";
            public static string CollectibleInsectsCentipede = "CollectibleInsectsCentipede";
            public static string CollectibleInsectsDragonfly = "CollectibleInsectsDragonfly";
            public static string CollectibleInsectsCricket = "CollectibleInsectsCricket";
            public static string CollectibleInsectsBeetle = "CollectibleInsectsBeetle";
            public static string CollectibleInsectsSpider = "CollectibleInsectsSpider";
            public static string CollectibleBirdsTucan = "CollectibleBirdsTucan";
            public static string CollectibleBirdsCondor = "CollectibleBirdsCondor";
            public static string CollectibleBirdsCrow = "CollectibleBirdsCrow";
            public static string CollectibleBirdsFlamingo = "CollectibleBirdsFlamingo";
            public static string CollectibleBirdsHeron = "CollectibleBirdsHeron";
            public static string CollectibleBirdsSeagull = "CollectibleBirdsSeagull";
            public static string CollectibleBirdsHawk = "CollectibleBirdsHawk";
            public static string CollectibleBirdsEagle = "CollectibleBirdsEagle";
            public static string CollectibleBirdsPelican = "CollectibleBirdsPelican";
            public static string CollectibleBirdsToucan = "CollectibleBirdsToucan";
            public static string CollectibleSeaDolphin = "CollectibleSeaDolphin";
            public static string CollectibleSeaCrab = "CollectibleSeaCrab";
            public static string CollectibleSeaSeaHorse = "CollectibleSeaSeaHorse";
            public static string CollectibleSeaSwordFish = "CollectibleSeaSwordFish";
            public static string CollectibleSeaStar = "CollectibleSeaStar";
            public static string CollectibleSeaBlowFish = "CollectibleSeaBlowFish";
            public static string CollectibleSeaOctopus = "CollectibleSeaOctopus";
            public static string CollectibleSeaStingray = "CollectibleSeaStingray";
            public static string CollectibleSeaShark = "CollectibleSeaShark";
            public static string CollectibleSeaTurtle = "CollectibleSeaTurtle";
            public static string CollectibleIceSeal = "CollectibleIceSeal";
            public static string CollectibleIcePolarBear = "CollectibleIcePolarBear";
            public static string CollectibleIceSnowshoeHare = "CollectibleIceSnowshoeHare";
            public static string CollectibleIceSeaLion = "CollectibleIceSeaLion";
            public static string CollectibleIceWalrus = "CollectibleIceWalrus";
            public static string CollectibleIceOrca = "CollectibleIceOrca";
            public static string CollectibleIceWhale = "CollectibleIceWhale";
            public static string CollectibleIcePenguin = "CollectibleIcePenguin";
            public static string CollectibleIceReindeer = "CollectibleIceReindeer";
            public static string CollectibleIceArcticFox = "CollectibleIceArcticFox";

            /// <summary>
            /// Effect keys not tied to any scene. Their records use an action clip rather than an
            /// idle one as the base animation.
            /// </summary>
            public static string Snapshot = "Snapshot";
            public static string Flash = "Flash";
            public static string Confetti = "Confetti";
        }

        /// <summary>
        /// One record per key, unchangeable from outside, plus a lazily built static registry of
        /// all records. The constructor is public, so instances can also be created directly; those
        /// instances are never added to the registry.
        /// </summary>
        public class MetaData {
            /// <summary>
            /// Registry keyed by Names values and shared by all callers for the life of the
            /// process. InitIfNotYet fills it once, and afterwards it is only read. GetFor hands
            /// out the stored instances themselves, so repeated calls for one key return the same
            /// object.
            /// </summary>
            private static Dictionary<string, MetaData> _metaDataByName = new Dictionary<string, MetaData>();
            /// <summary>
            /// Set to true only after the last Add in InitIfNotYet has run, so it means the
            /// registry is complete, not merely started.
            /// </summary>
            private static bool _isInited = false;
            
            /// <summary>
            /// Looks up the record for a Names value. Despite its name, the parameter is the
            /// dictionary key, not a record's ArmatureName: GetFor(Names.JungleLion) passes
            /// "JungleLion" and returns a record whose ArmatureName is "lion_clip". An unknown key
            /// makes the indexer throw KeyNotFoundException, and a null key throws
            /// ArgumentNullException. There is no fallback record.
            /// </summary>
            public static MetaData GetFor(string armatureName) {
                // Must run before the lookup. Without it, the first call would find an empty
                // dictionary and throw for every key.
                InitIfNotYet();
                // The indexer is used rather than TryGetValue, so a missing key surfaces as an
                // exception to the caller.
                return _metaDataByName[armatureName];
            }

            /// <summary>
            /// Fills the registry on the first call and does nothing on later ones. Dictionary.Add
            /// throws ArgumentException on a repeated key, so two Names fields sharing a value, or
            /// two Add lines for one key, make the first GetFor fail. The flag then stays false
            /// while the records added so far stay in the dictionary. The next call starts again
            /// from the top and throws at the first key, Names.ParentalScott.
            /// </summary>
            private static void InitIfNotYet() {
                // Argument order for every record below: armature name, skeleton name, base
                // animation, success animation, mistake animation.
                if (!_isInited) {
                    // Armature and skeleton names may be equal or differ; here both are
                    // "parental_scott", and the base animation is "anim". string.Empty marks a
                    // missing success or mistake animation, the same value the constructor uses as
                    // its default.
                    _metaDataByName.Add(Names.ParentalScott, new MetaData("parental_scott","parental_scott","anim",string.Empty, string.Empty));
                    // Right and Hint share the base animation name "action" and differ only in
                    // their armature and skeleton names.
                    _metaDataByName.Add(Names.Right, new MetaData("anim_Right","anim_Right","action",string.Empty, string.Empty));
                    _metaDataByName.Add(Names.Hint, new MetaData("anim_Hint","anim_Hint","action",string.Empty, string.Empty));
                    // The two level-4 records are the only ones that set all five values: base
                    // "idle", success "happy", mistake "happy_start". They use lowercase "idle"
                    // while the animal records below use "Idle"; every string is stored exactly as
                    // written.
                    _metaDataByName.Add(Names.EmmaLevel4, new MetaData("anim_lev4Emma","anim_lev4Emma","idle","happy","happy_start"));
                    _metaDataByName.Add(Names.ScottLevel4, new MetaData("anim_lev4Scott","anim_lev4Scott","idle","happy","happy_start"));

                    // Keys are the plain Outro values. In these three records the skeleton name
                    // differs from the armature name, and the base animations keep their own
                    // casing: "splash", "Gift", "smoke".
                    _metaDataByName.Add(Names.OutroSplash, new MetaData("Splash","Intro_Splash","splash", string.Empty, string.Empty));
                    // The skeleton names on this line and the next are non-ASCII strings. They are
                    // stored and returned character for character like the others, so any edit
                    // must keep them exact.
                    _metaDataByName.Add(Names.OutroGift, new MetaData("Gift_anim","Безымянный-3","Gift", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.OutroSmoke, new MetaData("Outro_smoke","Безымянный-2","smoke", string.Empty, string.Empty));

                    // Animal records use "Idle" as their only animation and leave success and
                    // mistake empty. Armature names follow no single pattern ("Bear_clip",
                    // "lion_clip", "_Crocodile"), and nothing here derives them from the key, so
                    // each one is data that must be kept exact.
                    _metaDataByName.Add(Names.JungleBear, new MetaData("Bear_clip", "Bear_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleLion, new MetaData("lion_clip", "Lion", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleMonkey, new MetaData("Monky_Clip", "Monkey", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleCrocodile, new MetaData("_Crocodile", "crocodile", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleHippo, new MetaData("_Hippo", "hippo", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleTiger, new MetaData("tiger_clip", "tiger", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleGiraffe, new MetaData("Girrafe_Clip", "Girrafe", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleGorilla, new MetaData("Gorilla_Clip", "Gorilla", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleElephant, new MetaData("_Elephant", "elephant", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.JungleSnake, new MetaData("Snake_clip", "Snake", "Idle", string.Empty, string.Empty));

                    // Home animals use the same Idle-only layout. HomeParrot's
                    // "parrot_clip"/"Parrot" pair is registered again under BirdsTucan by a
                    // separate constructor call, so editing it here leaves that record unchanged.
                    _metaDataByName.Add(Names.HomeDog, new MetaData("_Dog", "dog", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeMouse, new MetaData("_Mouse", "mouse", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeCanary, new MetaData("canary_clip", "Canary", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeTurtle, new MetaData("turtle_clip", "Turtle", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeRabbit, new MetaData("rabbit_clip", "Rabbit", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeCat, new MetaData("_Cat", "cat", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeParrot, new MetaData("parrot_clip", "Parrot", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeSnail, new MetaData("snail_clip", "Snail", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeIguana, new MetaData("iguana_clip", "Iguana", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.HomeFrog, new MetaData("frog_clip", "Frog", "Idle", string.Empty, string.Empty));

                    // Farm animals. Where armature and skeleton names are equal (chick, peacock,
                    // duckling, rooster), both arguments must still be passed, because the
                    // constructor has no default for either.
                    _metaDataByName.Add(Names.FarmCow, new MetaData("_Cow", "cow", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmChicken, new MetaData("Chicken_Clip", "Chicken_All", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmHorse, new MetaData("_Horse", "horse", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmSheep, new MetaData("Sheep_clip", "Sheep All", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmChick, new MetaData("chick_clip", "chick_clip", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmPeacock, new MetaData("peacock_clip", "peacock_clip", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmDuckling, new MetaData("duckling_clip", "duckling_clip", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmRooster, new MetaData("rooster_clip", "rooster_clip", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.FarmPig, new MetaData("Pig_Clip", "Pig_All", "Idle", string.Empty, string.Empty));
                    // Skeleton names may contain spaces ("pigeon All", "Sheep All", "Fox
                    // Moulder"). They are plain string data that this class never trims or
                    // normalises.
                    _metaDataByName.Add(Names.FarmPigeon, new MetaData("P_Clip", "pigeon All", "Idle", string.Empty, string.Empty));

                    // Sea records, SeaWeed included, use the same Idle-only layout.
                    _metaDataByName.Add(Names.SeaBlowFish, new MetaData("Blowfish_Clip", "Blowfish_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaCrab, new MetaData("_Crab", "crab", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaDolphin, new MetaData("_Dolphin", "dolphin", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaOctopus, new MetaData("Octopus_clip", "Octopus_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaSeaHorse, new MetaData("_SeaHorse", "seahorse", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaShark, new MetaData("shark_clip", "Shark_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaStar, new MetaData("Starfish_Clip", "star_All", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaWeed, new MetaData("Seaweed_clip", "Seaweed", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaStingray, new MetaData("stingray_clip", "Stingray_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaSwordFish, new MetaData("Swordfish_Clip", "Swordfish_All", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.SeaTurtle, new MetaData("_SeaTurtle", "seaturtle", "Idle", string.Empty, string.Empty));

                    // Forest records, same Idle-only layout. Armature names range from bare words
                    // such as "Bat" and "Panda" to prefixed ones such as "_Deer".
                    _metaDataByName.Add(Names.ForestBat, new MetaData("Bat", "Bat_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestBeaver, new MetaData("Beaver_clip", "Beaver_clip", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestDeer, new MetaData("_Deer", "deer", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestFox, new MetaData("Fox_Clip", "Fox Moulder", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestKoala, new MetaData("koala_clip", "Koala_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestOwl, new MetaData("_Owl", "Owl_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestPanda, new MetaData("Panda", "Panda_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestRaccoon, new MetaData("Raccoon_clip", "Raccoon_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestSkunk, new MetaData("Skunk_clip", "Skunk", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.ForestWoodpecker, new MetaData("_Woodpecker", "woodpecker", "Idle", string.Empty, string.Empty));

                    // Bird records, same Idle-only layout.
                    _metaDataByName.Add(Names.BirdsCondor, new MetaData("_Condor", "condor", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsCrow, new MetaData("_Crow", "crow", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsEagle, new MetaData("eagle_clip", "Eagle_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsFlamingo, new MetaData("Flam_Clip", "Flam", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsHawk, new MetaData("hawk_clip", "Hawk_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsHeron, new MetaData("Heron_Idle", "Heron", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsPelican, new MetaData("Pelican", "Pelican_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsSeagull, new MetaData("_Seagull", "seagull", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.BirdsToucan, new MetaData("_Toucan", "Toucan_DB", "Idle", string.Empty, string.Empty));
                    // BirdsTucan gets the same armature, skeleton and animation values as
                    // HomeParrot. The two records are still distinct instances, since each Add
                    // line constructs its own.
                    _metaDataByName.Add(Names.BirdsTucan, new MetaData("parrot_clip", "Parrot", "Idle", string.Empty, string.Empty));

                    // Insect records appear in a different order from their Names declarations.
                    // Order inside this method has no effect on results, because lookups go by
                    // key.
                    _metaDataByName.Add(Names.InsectsAnt, new MetaData("Ant_Clip", "Ant_Clip", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsBee, new MetaData("_Bee", "bee", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsBeetle, new MetaData("anim_insects_beetle", "anim_beetle_dbf2", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsCentipede, new MetaData("anim_insects_centipode", "anim_insects_centipode", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsCricket, new MetaData("cricket_clip", "cricket", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsDragonfly, new MetaData("dragonfly_clip", "Dragonfly_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsFly, new MetaData("_Fly", "fly", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsGrasshopper, new MetaData("Grasshopper_Clip", "Kuznec", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsMosquito, new MetaData("_Mosquito", "mosquito", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.InsectsSpider, new MetaData("anim_insects_spider", "anim_spider_dbf2", "Idle", string.Empty, string.Empty));

                    // Ice records, same Idle-only layout.
                    _metaDataByName.Add(Names.IceSeal, new MetaData("_Seal", "seal_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceSnowshoeHare, new MetaData("_SnowshoeHare", "snowshoehare", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceReindeer, new MetaData("_Reindeer", "reindeer", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceArcticFox, new MetaData("_ArcticFox", "arcticfox", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceSeaLion, new MetaData("Sea_Lion_Clip", "sealion", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IcePolarBear, new MetaData("PolarBear_clip", "Polar_bear", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceWhale, new MetaData("Whale", "Whale_DB", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceOrca, new MetaData("_Orca", "orca", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IceWalrus, new MetaData("Walrus_Clip", "Walrus2", "Idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.IcePenguin, new MetaData("penguin", "Penguin_DB", "Idle", string.Empty, string.Empty));

                    // Props: base "Idle", success "Action1" and no mistake animation. A non-empty
                    // SuccessAnimationName is what separates these records from the plain animals
                    // above.
                    _metaDataByName.Add(Names.FarmCorn, new MetaData("Corn", "Corn", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.FarmTractor, new MetaData("Tractor", "Tractor", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.ForestMoleGrass, new MetaData("Mole_grass", "Mole_grass", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.ForestSpider, new MetaData("Spider", "Spider", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.HomeMagicBox, new MetaData("Magic box", "Magic box", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.HomeMollWall, new MetaData("mole_wall", "Mole_wall", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.InsectsBaloon, new MetaData("Balloon", "Balloon", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.InsectsFoot, new MetaData("Foot", "Foot", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.BirdsKite, new MetaData("Penguin_kite", "Penguin_kite", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.BirdsRedBird, new MetaData("Red_Bird", "Red_Bird", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.SeaSubmarine, new MetaData("Submarine", "Submarine", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.SeaTreasure, new MetaData("treasure", "Treasure", "Idle", "Action1", string.Empty));

                    // Easter-egg records also carry a success animation after Idle. The first egg
                    // of each scene uses "Active1" and the second "Action1", and these strings are
                    // stored as given.
                    _metaDataByName.Add(Names.JungleEasterEgg1, new MetaData("eyes_in_plants", "eyes in plants", "Idle", "Active1", string.Empty));
                    _metaDataByName.Add(Names.JungleEasterEgg2, new MetaData("volcano_clip", "volcano", "Idle", "Action1", string.Empty));
                    _metaDataByName.Add(Names.IceEasterEgg1, new MetaData("Santa", "Santa_DB", "Idle", "Active1", string.Empty));
                    _metaDataByName.Add(Names.IceEasterEgg2, new MetaData("Mole", "Mole_blue_DB", "Idle", "Action1", string.Empty));

                    // Collectible records use equal armature and skeleton names with an
                    // "anim_photo_" prefix, a lowercase "idle" base and no success or mistake. The
                    // suffix is free-form and does not always repeat the key's animal word
                    // (CollectibleSeaSwordFish maps to "anim_photo_unicorn"), so a key and its
                    // asset name have to be edited together.
                    _metaDataByName.Add(Names.CollectibleJungleLion, new MetaData("anim_photo_lion", "anim_photo_lion", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleMonkey, new MetaData("anim_photo_monkey", "anim_photo_monkey", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleCrocodile, new MetaData("anim_photo_crocodile", "anim_photo_crocodile", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleHippo, new MetaData("anim_photo_hippo", "anim_photo_hippo", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleGorilla, new MetaData("anim_photo_guerilla", "anim_photo_guerilla", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleGiraffe, new MetaData("anim_photo_girafe", "anim_photo_girafe", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleElephant, new MetaData("anim_photo_elephant", "anim_photo_elephant", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleTiger, new MetaData("anim_photo_tiger", "anim_photo_tiger", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleBear, new MetaData("anim_photo_bear", "anim_photo_bear", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleJungleSnake, new MetaData("anim_photo_snake", "anim_photo_snake", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmCow, new MetaData("anim_photo_cow", "anim_photo_cow", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmHorse, new MetaData("anim_photo_horse", "anim_photo_horse", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmPig, new MetaData("anim_photo_pig", "anim_photo_pig", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmChicken, new MetaData("anim_photo_hen", "anim_photo_hen", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmSheep, new MetaData("anim_photo_sheep", "anim_photo_sheep", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmPigeon, new MetaData("anim_photo_pigeon", "anim_photo_pigeon", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmRooster, new MetaData("anim_photo_rooster", "anim_photo_rooster", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmPeacock, new MetaData("anim_photo_peacock", "anim_photo_peacock", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmChick, new MetaData("anim_photo_chicken", "anim_photo_chicken", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleFarmDuckling, new MetaData("anim_photo_duck", "anim_photo_duck", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestOwl, new MetaData("anim_photo_owl", "anim_photo_owl", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestDeer, new MetaData("anim_photo_deer", "anim_photo_deer", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestWoodpecker, new MetaData("anim_photo_woodpecker", "anim_photo_woodpecker", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestBeaver, new MetaData("anim_photo_beaver", "anim_photo_beaver", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestFox, new MetaData("anim_photo_foxA", "anim_photo_foxA", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestKoala, new MetaData("anim_photo_coala", "anim_photo_coala", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestRaccoon, new MetaData("anim_photo_racoon", "anim_photo_racoon", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestBat, new MetaData("anim_photo_bat", "anim_photo_bat", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestPanda, new MetaData("anim_photo_panda", "anim_photo_panda", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleForestSkunk, new MetaData("anim_photo_skunk", "anim_photo_skunk", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeDog, new MetaData("anim_photo_dog", "anim_photo_dog", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeCat, new MetaData("anim_photo_cat", "anim_photo_cat", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeMouse, new MetaData("anim_photo_mice", "anim_photo_mice", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeCanary, new MetaData("anim_photo_cannary", "anim_photo_cannary", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeRabbit, new MetaData("anim_photo_bunnyA", "anim_photo_bunnyA", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeSnail, new MetaData("anim_photo_snail", "anim_photo_snail", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeIguana, new MetaData("anim_photo_geckon", "anim_photo_geckon", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeParrot, new MetaData("anim_photo_parrotB", "anim_photo_parrotB", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeFrog, new MetaData("anim_photo_frog", "anim_photo_frog", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleHomeTurtle, new MetaData("anim_photo_turtleA", "anim_photo_turtleA", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsBee, new MetaData("anim_photo_bee", "anim_photo_bee", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsMosquito, new MetaData("anim_photo_mosqito", "anim_photo_mosqito", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsFly, new MetaData("anim_photo_fly", "anim_photo_fly", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsAnt, new MetaData("anim_photo_ant", "anim_photo_ant", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsGrasshopper, new MetaData("anim_photo_cricket", "anim_photo_cricket", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsCentipede, new MetaData("anim_photo_centipode", "anim_photo_centipode", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsDragonfly, new MetaData("anim_photo_dragonfy", "anim_photo_dragonfy", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsCricket, new MetaData("anim_photo_grasshoper", "anim_photo_grasshoper", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsBeetle, new MetaData("anim_photo_beetle", "anim_photo_beetle", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleInsectsSpider, new MetaData("anim_photo_spider", "anim_photo_spider", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsTucan, new MetaData("anim_photo_parrotA", "anim_photo_parrotA", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsCondor, new MetaData("anim_photo_vulture", "anim_photo_vulture", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsCrow, new MetaData("anim_photo_crow", "anim_photo_crow", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsFlamingo, new MetaData("anim_photo_flamingo", "anim_photo_flamingo", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsHeron, new MetaData("anim_photo_crane", "anim_photo_crane", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsSeagull, new MetaData("anim_photo_seagul", "anim_photo_seagul", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsHawk, new MetaData("anim_photo_hawk", "anim_photo_hawk", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsEagle, new MetaData("anim_photo_eagle", "anim_photo_eagle", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsPelican, new MetaData("anim_photo_pelican", "anim_photo_pelican", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleBirdsToucan, new MetaData("anim_photo_cockatoo", "anim_photo_cockatoo", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaDolphin, new MetaData("anim_photo_dolphin", "anim_photo_dolphin", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaCrab, new MetaData("anim_photo_crab", "anim_photo_crab", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaSeaHorse, new MetaData("anim_photo_seahorse", "anim_photo_seahorse", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaSwordFish, new MetaData("anim_photo_unicorn", "anim_photo_unicorn", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaStar, new MetaData("anim_photo_seastar", "anim_photo_seastar", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaBlowFish, new MetaData("anim_photo_blowfish", "anim_photo_blowfish", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaOctopus, new MetaData("anim_photo_squid", "anim_photo_squid", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaStingray, new MetaData("anim_photo_stingray", "anim_photo_stingray", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaShark, new MetaData("anim_photo_shark", "anim_photo_shark", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleSeaTurtle, new MetaData("anim_photo_turttleB", "anim_photo_turttleB", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceSeal, new MetaData("anim_photo_seal", "anim_photo_seal", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIcePolarBear, new MetaData("anim_photo_polarbear", "anim_photo_polarbear", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceSnowshoeHare, new MetaData("anim_photo_bunnyB", "anim_photo_bunnyB", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceSeaLion, new MetaData("anim_photo_sealion", "anim_photo_sealion", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceWalrus, new MetaData("anim_photo_walrus", "anim_photo_walrus", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceOrca, new MetaData("anim_photo_grampus", "anim_photo_grampus", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceWhale, new MetaData("anim_photo_whale", "anim_photo_whale", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIcePenguin, new MetaData("anim_photo_pinguin", "anim_photo_pinguin", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceReindeer, new MetaData("anim_photo_mole", "anim_photo_mole", "idle", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.CollectibleIceArcticFox, new MetaData("anim_photo_foxB", "anim_photo_foxB", "idle", string.Empty, string.Empty));
                    
                    // Effect records: Snapshot and Flash use "Action1" as the base animation, and
                    // Confetti uses "Action". None has a success or mistake animation.
                    _metaDataByName.Add(Names.Snapshot, new MetaData("Snapshot_clip", "Snapshot", "Action1", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.Flash, new MetaData("Flash", "Flash", "Action1", string.Empty, string.Empty));
                    _metaDataByName.Add(Names.Confetti, new MetaData("confetti_clip", "confetti", "Action", string.Empty, string.Empty));
                    // Reached only if every Add above succeeded. From here on, InitIfNotYet
                    // returns without touching the dictionary.
                    _isInited = true;
                }
            }

            /// <summary>
            /// Properties have private setters, so code outside MetaData cannot change a record
            /// after construction. The shared instances in the registry stay as InitIfNotYet built
            /// them.
            /// </summary>
            public string ArmatureName { get; private set; }
            /// <summary>
            /// Paired with ArmatureName. It equals ArmatureName in many records and differs in
            /// others, e.g. "lion_clip" with "Lion".
            /// </summary>
            public string SkeletonName { get; private set; }
            /// <summary>
            /// Set in every registered record, but its value varies in name and case: "Idle",
            /// "idle", "anim", "action", "Action1".
            /// </summary>
            public string BaseAnimationName { get; private set; }
            /// <summary>
            /// Empty string when a record has none. It is non-empty for the level-4, prop and
            /// easter-egg records.
            /// </summary>
            public string SuccessAnimationName { get; private set; }
            /// <summary>
            /// Empty string in every registered record except EmmaLevel4 and ScottLevel4, where it
            /// is "happy_start".
            /// </summary>
            public string MistakeAnimationName { get; private set; }

            /// <summary>
            /// Stores its five arguments as given, with no checks, so null is accepted for any of
            /// them. The last two default to the empty string: new MetaData("a", "b", "Idle") gives
            /// the same values as the long form with two string.Empty arguments.
            /// </summary>
            public MetaData(string armatureName, string skeletonName, string baseAnimationName, string successAnimationName = "", string mistakeAnimationName = "")
            {
                ArmatureName = armatureName;
                SkeletonName = skeletonName;
                BaseAnimationName = baseAnimationName;
                SuccessAnimationName = successAnimationName;
                MistakeAnimationName = mistakeAnimationName;
            }
        }
    }
}
