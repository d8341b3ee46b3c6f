/*
 * Plays game audio by building Resources paths of the form Sounds/<SoundType>/<name> from the name
 * constants and format strings below, loading the AudioClip and handing it to an
 * AudioObjectController that Init creates from a prefab. A static instance, set by the
 * constructor, lets the static play and stop helpers reach that controller, so a SoundService must
 * be constructed and Init called before any of them run. Voice-over comes either from a
 * language-code subfolder inside Resources or, for languages without an integrated pack, from an
 * asset bundle set up by InitVOSoundBundle. The play helpers return the clip length in seconds, or
 * 0 when no clip was found, so callers can time what follows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Velterel.Model;

namespace Velterel.Service
{
    public class SoundService : ISoundService
    {
        /// <summary>
        /// The member names are also folder names: the play helpers insert type.ToString() into the
        /// path, so SFX, Music and VoiceOver must match the subfolders under Sounds/, and renaming
        /// a member changes where its clips are looked up.
        /// </summary>
        public enum SoundType
        {
            SFX       = 0,
            Music     = 1,
            VoiceOver = 2,
        }

        public const string MainMenuThemeMusic = "Music_MainMenu_Final";
        public const string MinigameMusicDir = "Minigame/Music_";
        public const string FairMenuMusic = "Fair";
        public const string AreaAmbient = "Animals/Area_";
        public const int source_area_ambient = 1;

        public const string AnimalsSFXDirect = "AnimalsSFX/";
        public const string MuseumDirect = "/Museum/";
        public const string NamesDirect = "/Names/";

        public const string MuseumAnimal = "sfx_museum_";
        public const string AnimalName = "sfx_name_";
        /// <summary>
        /// SoundsDelay fills this as area, then area joined to the animal name, after the
        /// AnimalsSFX/ prefix, so area Sea and animal Octopus give
        /// AnimalsSFX/Sea/sfx_animal_SeaOctopus.
        /// </summary>
        public const string AnimalSound = "{0}/sfx_animal_{1}";

        public const string ChallengeNewDifficulty = "{0}_sfx_challenge_animals_";

        public const string CollectiblesLetterSFX = "sfx_collectable_";
        public const string CollectiblePhotoSFX = "sfx_photo";
        public const string CollectibleExplosionSFX = "sfx_collectible";

        //TubeTime
        public const string TubeTime_BubbleFloat = "sfx_tubtime_bubble_rising";
        public const string TubeTime_BubblePopCorrect = "sfx_tubtime_bubble_pop_correct_0";
        public const string TubeTime_BubblePopWrong = "sfx_tubetime_bubble_pop_wrong";
        public const string TubeTime_DuckCorrect = "sfx_tubtime_duck_success";
        public const string TubeTime_DuckWrong = "sfx_tubtime_duck_mistake";
        public const string TubeTime_OctoCorrect = "sfx_tubtime_octo_success";
        public const string TubeTime_OctoWrong = "sfx_tubtime_octo_mistake";
        public const string TubeTime_ShipCorrect = "sfx_tubtime_ship_success";
        public const string TubeTime_ShipWrong = "sfx_tubtime_ship_mistake";

        //Robot
        public const string Robots_BlueRobotIdle = "sfx_robot_game_blue_idle_lp";
        public const string Robots_YellowRobotIdle = "sfx_robot_game_yellow_idle_lp";
        public const string Robots_BlueRobotSuccess = "sfx_robot_game_blue_success";
        public const string Robots_BlueRobotFailure = "sfx_robot_game_blue_mistake";
        public const string Robots_YellowRobotSuccess = "sfx_robot_game_yellow_success";
        public const string Robots_YellowRobotFailure = "sfx_robot_game_yellow_mistake";
        public const string Robots_WhiteRobotSuccess = "sfx_robot_game_white_success";
        public const string Robots_WhiteRobotFailure = "sfx_robot_game_white_mistake";
        public const string Robots_PinkRobotSuccess = "sfx_robot_game_violet_success";
        public const string Robots_PinkRobotFailure = "sfx_robot_game_violet_mistake";
        public const string Robots_LevelSuccess = "sfx_robot_game_light_effect";
        public const string Puzzle_MonsterChewing = "sfx_puzzle_game_chew_0";
        public const string Puzzle_PieceSelected = "sfx_puzzle_game_select_piece";
        public const string Puzzle_PiecePlaceSuccess = "sfx_puzzle_game_correct_piece_0";
        public const string Puzzle_PiecePlaceFailure = "sfx_puzzle_game_wrong_piece_0";
        public const string Puzzle_PiecePlaceFailure01 = "sfx_puzzle_game_wrong_piece_01";
        public const string Puzzle_LevelSuccess = "sfx_puzzle_game_puzzle_complete";

        //match it
        public const string Puzzle_Chips_Appear = "sfx_match_chips_appear";
        public const string Puzzle_Chips_Away = "sfx_match_chips_away";
        public const string Puzzle_Chips_Connect = "sfx_match_chips_connect";

        //clay
        public const string Clay_ContainerOpen = "sfx_clay_game_clay_container_open";
        public const string Clay_InsertClay = "sfx_clay_game_clay_insert_clay";
        public const string Clay_MoveRuler = "sfx_clay_game_move_ruler_0";
        public const string Clay_LevelSuccess = "sfx_clay_game_success";
        public const string Clay_LevelFailure = "sfx_clay_game_mistake";

        //color name
        public const string Name_ColorLetter = "sfx_name_game_color_letter_0";

        //tracing
        public const string Tracing_TracingSound = "sfx_sfx_tracing_{0}_0{1}"; //letter | numer
        public const string Tracing_TracingAnimationSound = "sfx_sfx_tracing_{0}_finish";

        //balls
        public const string Balls_BallMoveSound = "sfx_ball_game_ball_dig_0";
        private const string SoundControllerPrefabName = "Prefabs/services/SoundPrefab";

        //memo
        public const string Memo_ElementTurning = "sfx_memory_game_flip_01";
        public const string Memo_Success = "sfx_memory_game_success_01";
        public const string Memo_Failure = "sfx_memory_game_wrong_01";
        public const string Memo_Win = "sfx_sfx_tracing_candy_finish";

        //outro
        public const string Progress_Bar1 = "sfx_game_meter_progress_bar_01";
        public const string Outro_GreatJob = "sfx_mini_game_great_job";
        public const string Outro_BarFill = "sfx_game_meter_progress_bar_0";
        public const string Outro_BarFilled = "sfx_game_meter_progress_bar_full";
        public const string Outro_GiftExplosion = "sfx_mini_game_gift_explosion";
        public const string Outro_GiftExploadedBonus = "sfx_mini_game_gift_explosion_bonus";

        //UI
        public const string UI_TabSelected = "sfx_ui_tab_select_0";
        public const string UI_ConfirmSelection = "sfx_ui_confirm_0";
        public const string UI_BumpSound = "sfx_ui_boing";
        /// <summary>
        /// Same string as UI_ConfirmSelection, so both names load one clip.
        /// </summary>
        public const string UI_ButtonPressed = "sfx_ui_confirm_0";
        public const string UI_ShowPopup = "sfx_ui_popup_0";
        public const string UI_ParentalGateSlide = "sfx_ui_finger_slide_0";
        public const string UI_TapSound = "sfx_ui_select_0";

        //MainMemu
        public const string MainMenu_PikeSound = "sfx_mainmenu_pike_";
        public const string MainMenu_Intro = "sfx_main_menu_fly_in";
        public const string MainMenu_IntroLock = "sfx_main_menu_lock_into_place";
        public const string MainMenu_Cars = "sfx_mainmenu_car_";
        public const string Explosition2 = "sfx_mini_game_gift_explosion2";

        // Runaway animals
        public const string RunawayAnimalsSFX = "sfx_runaway";

        //Challenge minigame
        public const string ChallengeMinigameWin = "s_c_minigame_win";

        //challenge
        public const string AnimalActionSound = "sfx_{0}_{1}_Action{2}"; // area | animalname | actionId
        public const string AnimalIdleSound = "sfx_{0}_{1}_Idle"; // area | animalname
        
        //easter eggs
        public const string SFXEasterEgg = "EasterEggsSFX/sfx_egg_{0}";

        //forest
        public const string ForestMoleSFX = "Forest/s_forest_mole_sniff";

        /// <summary>
        /// These constants are joined at compile time, so Liana is Common/Liana, read relative to
        /// Sounds/&lt;type&gt;/ for whichever SoundType it is played as.
        /// </summary>
        public static class SFX
        {
            public static class Common
            {
                public const string Directory = "Common/";
                public const string ParentalGateLio = Directory + "ParentalGateLio";
                public const string Liana = Directory + "Liana";
                public const string Boards = Directory + "Boards";
                public const string LioVelterel = Directory + "LioVelterel";
                public const string Sun = Directory + "Sun";
                public const string Pictures = Directory + "Pictures";
                public const string WaterSplash = Directory + "WaterSplash";
            }
        }

        /// <summary>
        /// Each constructor call overwrites this, so the most recently constructed SoundService is
        /// the one every static method forwards to.
        /// </summary>
        private static SoundService instance = null;
        public SoundService() { instance = this; }

        /// <summary>
        /// Assigned only in Init; every instance method forwards to it and throws a
        /// NullReferenceException if Init has not run.
        /// </summary>
        private AudioObjectController soundsController;

        /// <summary>
        /// Name of the last music track requested through PlaySound, used to skip restarting the
        /// same track; StopMusic clears it and GetPlayingMusic exposes it.
        /// </summary>
        private static string _playingMusic;

        public void Init()
        {
            // Resources.Load returns null for a missing prefab and Instantiate then throws, so the
            // prefab at SoundControllerPrefabName must exist for Init to finish.
            var soundServicePrefab = Resources.Load<GameObject>(SoundControllerPrefabName);

            GameObject soundsControllerGameObject = GameObject.Instantiate(soundServicePrefab);
            soundsController = soundsControllerGameObject.GetComponent<AudioObjectController>();

            // Builds the area delay tables that SoundsDelay's play methods read; before this runs
            // they are null.
            SoundsDelay.InitAreaSounds();

            // English_US and languages with an integrated pack play voice-over straight from
            // Resources; any other language needs a bundle named audiopack_ plus the lowercased
            // language code, so a code FR gives audiopack_fr.
            if (OptionsModel.LocalizationLanguage != LocalizationLanguage.English_US &&
                !LocalizationModel.IsVOPackIntegrated(OptionsModel.LocalizationLanguage))
            {
                string bunldeName = "audiopack_" + LocalizationModel.LocalizationLanguageToLanguageCode(LocalizationModel.CurrentLanguage).ToLower();
                InitVOSoundBundle(bunldeName, LocalizationModel.CurrentLanguage);
            }
        }

        /// <summary>
        /// Random.Range with int arguments excludes the maximum, so each read picks a new name from
        /// Success_1 to Success_11.
        /// </summary>
        public static string Success => "Success_" + UnityEngine.Random.Range(1, 12);

        public const string VODirect = "/IntroOffline/";

        public const string VO_SuccessSoundsGroup = "{0}_success_"; // lang code
        public const string VO_FailureSoundGroup = "{0}_failure_"; // lang code

        public const string VO_MiniGameWithLetterIntro = "{0}_{1}_{2}";  // lang code | type | letter
        public const string VO_MiniGameIntro = "{0}_{1}"; // lang code | type

        public const string VO_TracingIntro = "{0}_draw_the_letter"; // lang code
        public const string VO_CollectibleWon = "{0}_new_toy"; // lang code
        public const string VO_BonusGameWon = "{0}_bonus_game"; // lang code
        public const string VO_GameName = "sfx_game_name";
        public const string VO_MainMenuIntro = "{0}_intro";  // lang code
        public const string VO_UpperCase = "{0}_upper_case"; // lang code
        public const string VO_LowerCase = "{0}_lower_case"; // lang code
        public const string VO_Letter = "{0}_letter_{1}"; // lang code | letter
        public const string VO_Offline = "sfx_offline_{0}"; // animal
        public const string VO_Offline_script = "sfx_offline_{0}_script"; // animal
        /// <summary>
        /// Both placeholders are {0}, so one animal argument fills both: Lion gives
        /// Lion/IntroOffline/sfx_offline_Lion_title.
        /// </summary>
        public const string VO_Offline_Title = "{0}" + VODirect + VO_Offline + "_title"; // animal
        public const string VO_Offline_finish = "sfx_offline_{0}_ending"; // animal
        /// <summary>
        /// Also takes a single argument used twice, so Lion gives Lion/sfx_offline_Lion_loop.
        /// </summary>
        public const string Offline_loop = "{0}" + "/sfx_offline_{0}_loop"; // animal
        public const string Offline_Forest_ending = "{0}" + "/sfx_offline_{0}_ending"; // animal
        public const string VO_ParentalGate = "ParentalGate";
        public const string VO_Challenge_Level = "sfx_Level{0}";
        public const string VO_TutorMainMenu = "Tutorial/sfx_tutorial2";
        public const string VO_TutorArea = "Tutorial/sfx_tutorial1";
        public const string VO_NewCollectible = "Collectible/sfx_new_collectible";
        public const string VO_MathItHead = "MatchIt/sfx_MatchIt_head";
        public const string VO_MathItBody = "MatchIt/sfx_MatchIt_body";
        public const string VO_MathItFood = "MatchIt/sfx_MatchIt_food";
        public const string VO_MathItHome = "MatchIt/sfx_MatchIt_habitat";
        public const string VO_LionTutorial1 = "Tutorial/sfx_lion_tutorial1";
        public const string VO_LionTutorial2 = "Tutorial/sfx_lion_tutorial2";
        public const string VO_LionTutorial3 = "Tutorial/sfx_lion_tutorial3";
        public const string VO_ChallengeTutorial1 = "Challenge/sfx_challenge_tutorial1";
        public const string VO_ChallengeTutorial2 = "Challenge/sfx_challenge_tutorial2";
        public const string VO_ChallengeTutorial3 = "Challenge/sfx_challenge_tutorial3";
        public const string VO_ChallengeIntro1 = "Challenge/sfx_challenge_intro1";
        public const string VO_ChallengeIntro2 = "Challenge/sfx_challenge_intro2";
        public const string VO_ChallengeIntro3 = "Challenge/sfx_challenge_intro3";
        public const string VO_FairTutor1 = "Fair/sfx_Fair_tutorial1";
        public const string VO_FairTutor2 = "Fair/sfx_Fair_tutorial2";
        public const string VO_TriviaIntroName = "Trivia/sfx_Trivia_intro_name";
        public const string VO_TriviaIntroAnimalSound = "Trivia/sfx_Trivia_intro_sound";
        public const string VO_MemotestIntro = "Memotest/sfx_Memotest_intro";
        public const string VO_MemotestTutor1 = "Memotest/sfx_Memotest_tutorial1";
        public const string VO_MemotestTutor2 = "Memotest/sfx_Memotest_tutorial2";
        public const string VO_MusicalTutor1 = "Musical/sfx_Musical_tutorial1";
        public const string VO_MusicalTutor2 = "Musical/sfx_Musical_tutorial2";
        public const string VO_MusicalTutor3 = "Musical/sfx_Musical_tutorial3";
        public const string VO_Emma_jeje = "IP_Emma_onomat_jejeje";
        public const string VO_Lio_yoho = "IP_Lio_onomat_youjuuu2";

        // SoundAssetsPath
        public const string SoundAssetsPath = "Sounds/";
        /// <summary>
        /// Keyed by the full resource path, such as Sounds/SFX/sfx_ui_boing, and shared by every
        /// caller; entries are only added, and a value may be null when LoadAndCacheSounds found no
        /// clip.
        /// </summary>
        private static Dictionary<string, AudioClip> _cachedSounds = new Dictionary<string, AudioClip>();

        /// <summary>
        /// The loader and its GameObject are static, so one voice-over bundle loader serves the
        /// whole app and InitVOSoundBundle replaces it when called again.
        /// </summary>
        private static GameObject assetBundleLoaderGO;
        private static AssetBundleLoader bundleLoader;

        /// <summary>
        /// Drops the old loader and destroys its GameObject before deciding whether a new one is
        /// needed; for a language with an integrated pack bundleLoader stays null, which sends
        /// PlayLocalizedSound to Resources.
        /// </summary>
        public static void InitVOSoundBundle(string bundleName, LocalizationLanguage lanugage)
        {
            if (bundleLoader != null) {
                
                bundleLoader = null;
            }

            if (assetBundleLoaderGO != null) {
                GameObject.Destroy(assetBundleLoaderGO);
            }

            var needToLoadBundle = !LocalizationModel.IsVOPackIntegrated(lanugage);

            if (needToLoadBundle) {
                assetBundleLoaderGO = new GameObject();
                bundleLoader = assetBundleLoaderGO.AddComponent<AssetBundleLoader>();
                // Until the loader reports IsLoaded, PlayLocalizedSound plays nothing for this
                // language and returns 0.
                bundleLoader.Init(bundleName, true);
            }
        }

        /// <summary>
        /// Integrated languages load from Resources under a language-code folder; the others read
        /// the bare name from the bundle, and when neither source is ready the result is 0 with
        /// nothing played.
        /// </summary>
        public static float PlayLocalizedSound(string formatedNameString)
        {
            if (LocalizationModel.IsVOPackIntegrated (LocalizationModel.CurrentLanguage)) {
                // With a language code xx and name n this loads Sounds/VoiceOver/xx/n through
                // PlaySound, so the music and cache rules there do not apply to voice-over.
                return PlaySound (LocalizationModel.CurrentLanguageCode + "/" + formatedNameString, SoundType.VoiceOver);
            } else if (bundleLoader != null && bundleLoader.IsLoaded){
				// The bundle is searched by the bare name, without the language folder that the
				// Resources path uses.
				AudioClip clip = bundleLoader.GetSoundByName (formatedNameString);
				if (clip == null) {
					ProfilerUtils.Log ("PlayLocalizedSound clip is null: " + formatedNameString, 2);
				} else {
					instance.PlayAudioClip (clip, SoundType.VoiceOver, -1, false);
				}

				// The return is 0 for a missing clip, so a caller waiting on this length does not
				// wait for a line that never played.
				return clip == null ? 0 : clip.length;
			} 	

            return 0;
        }

        /// <summary>
        /// Loads every name under Sounds/&lt;type&gt;/ (plus a language folder for VoiceOver) and
        /// sums the lengths of the clips found; with SFX, names a and b of 1.5 and 2.0 seconds, it
        /// returns 3.5.
        /// </summary>
        public static float PlayConsecutiveSounds(SoundType type, params string[] soundNames)
        {
            string pathModifier = string.Empty;

            if (type == SoundType.VoiceOver)
            {
                pathModifier = LocalizationModel.CurrentLanguageCode + "/";
            }
            float length = 0;

            AudioClip[] clips = new AudioClip[soundNames.Length];

            for (int i = 0; i < soundNames.Length; i++)
            {
                AudioClip clip = Resources.Load<AudioClip>(SoundService.SoundAssetsPath + type + "/" + pathModifier + soundNames[i]);
                // A missing clip stays as a null slot in the array and adds nothing to the total.
                clips[i] = clip;
                if (clip != null)
                {
                    length += clip.length;
                }               
            }
            // The clips go to the controller as VoiceOver whatever type was given; type only
            // shapes the load path.
            instance.PlayConsecutiveAudioClips(SoundType.VoiceOver, clips);
            return length;
        }

        public static void ChangeVolume(int sourceIndex, float volume)
        {
            // Forwards through the static instance, so it needs a constructed and initialised
            // service.
            instance.ChangeVolumeImpl(sourceIndex, volume);
        }

        private void ChangeVolumeImpl(int sourceIndex, float volume)
        {
            soundsController.ChangeVolume(sourceIndex, volume);
        }

        /// <summary>
        /// Uses the same key PlaySound builds, so a later PlaySound with cached set to true finds
        /// the clip without loading it again; a name already in the cache is not reloaded.
        /// </summary>
        public static void LoadAndCacheSounds(string soundName, SoundType type)
        {
            var key = SoundService.SoundAssetsPath + type + "/" + soundName;
            if (!_cachedSounds.ContainsKey(key))
            {
                // A missing clip is stored as null; PlaySound then treats the entry as absent and
                // reloads it from Resources.
                _cachedSounds[key] = Resources.Load<AudioClip>(key);
            }
        }

        /// <summary>
        /// The general entry point: builds Sounds/&lt;type&gt;/&lt;soundName&gt;, optionally uses
        /// the shared cache, and returns the clip length or 0; sourceIndex -1 and volume 1 are
        /// passed to the controller unchanged.
        /// </summary>
        public static float PlaySound(string soundName,
                                     SoundType type = SoundType.SFX,
                                     int sourceIndex = -1,
                                     bool loop = false,
                                     bool cached = false,
                                     float volume = 1f)
        {
            string resourceName = SoundService.SoundAssetsPath + type + "/" + soundName;

            if (type == SoundType.Music) {
                // Requesting the track that is already recorded returns 0 and neither loads nor
                // plays anything, so repeated calls from menus do not restart the music.
                if (_playingMusic == soundName)
                {
                    return 0f;
                }
                // The name is recorded before the clip is loaded, so only StopMusic makes the same
                // name playable again.
                _playingMusic = soundName;       
			}

            AudioClip clip = null;
            // With cached false the cache is neither read nor written, so each call goes to
            // Resources.
            if (cached && _cachedSounds.ContainsKey(resourceName)) {
                clip = _cachedSounds[resourceName];
            }

            if (clip == null) {
                // Reached on a cache miss or a cached null, so a clip that later appears in
                // Resources replaces the null entry.
                clip = Resources.Load<AudioClip>(resourceName);
                if (cached)
                {
                    _cachedSounds[resourceName] = clip;
                }
			}

            if (clip == null) {
                ProfilerUtils.Log("PLAY SOUND null - " + resourceName, 2);
            } else {
                instance.PlayAudioClip(clip, type, sourceIndex, loop, volume);
            }

            return clip == null ? 0f : clip.length;
        }

        public static void StopSoundEffectByID(int id, bool stopImmediately = true) {
            instance.StopSFX(id, stopImmediately);
        }

        public static void StopVO()
        {
            instance.StopVoiceOver();
        }

        public static void ProcessScreenSwitching() {
            // Only asks the controller to stop voice-over and effects; _playingMusic is left as it
            // was.
            instance.StopVoAndSFX();
        }

        public static void StopMusic() {
            // Clearing the name lets PlaySound start the same track again later.
            _playingMusic = null;
            instance.StopMusicTheme();
        }

        public static void UpdateSounds()
        {
            instance.UpdateSoundsStatus();
        }

        /// <summary>
        /// Unlike PlaySound there is no cache and no music check; for VoiceOver the language folder
        /// is added, so name n with code xx loads Sounds/VoiceOver/xx/n.
        /// </summary>
        public static float PlaySoundAndGetLength(string soundName, SoundType type = SoundType.SFX, bool loop = false, int index = -1)
        {
            string pathModifier = (type == SoundType.VoiceOver) ? LocalizationModel.CurrentLanguageCode + "/" + soundName : soundName;

            AudioClip clip = Resources.Load<AudioClip>(SoundService.SoundAssetsPath + type + "/" + pathModifier);
            if (clip == null) {
                // The log shows only the name part, not the full Sounds/<type>/ path.
                ProfilerUtils.Log("PlaySoundAndGetLength null - " + pathModifier, 2);
            } else {
                instance.PlayAudioClip(clip, type, index, loop);
            }

            return clip == null ? 0f : clip.length;
        }

        /// <summary>
        /// No language folder is added even for VoiceOver, and the returned value is the clip
        /// length alone, without the delay.
        /// </summary>
        public static float PlaySoundWithDelay(string soundName, SoundType type, float delay, int sourceIndex = -1, bool loop = false)
        {
            AudioClip clip = Resources.Load<AudioClip>(SoundService.SoundAssetsPath + type + "/" + soundName);
            if (clip == null) {
                ProfilerUtils.Log("PLAY SOUNDS WITH DELAY null - " + SoundService.SoundAssetsPath + type + "/" + soundName, 2);
            } else {
                instance.PlayAudioClipWithDelay(clip, type, delay, sourceIndex, loop);
            }

            return clip == null ? 0f : clip.length;
        }

        public void PlayConsecutiveAudioClips(SoundType type, AudioClip[] audioClips)
        {
            // The instance methods below pass their arguments straight to soundsController.
            soundsController.PlayConsecutiveAudioClips(type, audioClips);
        }

        public void PlayAudioClip(AudioClip clip, SoundType type, int sourceIndex, bool loop, float volume = 1f)
        {
            soundsController.PlaySound(clip, type, sourceIndex, loop, volume);
        }

        public void StopSFX(int id, bool stopImmediately)
        {
            soundsController.StopSound(id, stopImmediately);
        }

        public void StopVoiceOver()
        {
            soundsController.StopVO();
        }

        public void StopVoAndSFX()
        {
            soundsController.StopVoAndSFX();
        }

        public void StopMusicTheme()
        {
            soundsController.StopMusicTheme();
        }

        public void UpdateSoundsStatus()
        {
            soundsController.UpdateSounds();
        }

        public void PlayAudioClipWithDelay(AudioClip clip, SoundType type, float delay, int sourceIndex, bool loop)
        {
            soundsController.PlaySoundWithDelay(clip, type, delay, sourceIndex, loop);
        }

        public static string GetPlayingMusic() {
            // Returns null before any music was requested through PlaySound and after StopMusic.
            return _playingMusic;
        }
    }
}
