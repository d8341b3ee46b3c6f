/*
 * Runs a trivia round in which the player taps the one animal, among several, that matches a
 * spoken name or an animal sound. Show lays out the animal pictures on an anchor group chosen by
 * difficulty, picks the target, starts the matching voice intro and checks whether a new
 * difficulty was reached. Clicks stay blocked while the intros play. A correct tap plays the
 * success sounds and then closes the game. A wrong tap greys out that animal and re-enables clicks
 * after one second. Update shows a tap hint on the correct animal after a period without touches.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using strange.extensions.mediation.impl;

using Velterel.Constants;
using static Velterel.Controller.ChallengesPayloads;
using Velterel.Model;
using Velterel.Service;
using Velterel.Utils;
using Velterel.View.Components;
using Velterel.View.Utils;

using Random = UnityEngine.Random;


namespace Velterel.View
{
	public class TriviaChallengeView : EventView
	{
        private const float HintDelay = 10f;
        private const float HintDuration = 2.5f;

        /// <summary>
        /// Indexed by AnimalsCount - 2, so entry 0 holds the layout for two animals.
        /// </summary>
        [SerializeField]
		private GameObject[] animalsAnchors;

        [SerializeField]
		private Transform anchorsContainer;

		private StartChallengeInfo _data;
		private Transform[] anchors;
		private string _animalToDivine;
		private string _clickedAnimal;

		private Dictionary<string, GameObject> _animalsPictures = new Dictionary<string, GameObject> ();
		private List<string> _selectedAnimals;
		private List<string> _seenAnimals;

		private bool _canClickOnAnimal = true;

        // Hints
        private float _hintTime = float.MaxValue;

        // Events
        public Action OnGameClosing = () => { };
        public Action<int> OnNewDifficulty = (animalsCount) => { };
        
		public void Show(StartChallengeInfo data)
		{
			_canClickOnAnimal = false;

			_data = data;
			_selectedAnimals = new List<string>();

            float scaleFactor = ViewUtil.GetScaleFactorFor(1f, 0.8f);
            anchorsContainer.transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

            _hintTime = Time.time + HintDelay;

			// GetComponentsInChildren includes the group's own transform at index 0, so the animal
			// anchors start at index 1, hence anchors[i+1].
			anchors = animalsAnchors[AnimalsCount - 2].GetComponentsInChildren<Transform> ();

			var animalsToShow = GetAnimalsToShow();
			for(var i = 0; i < AnimalsCount; i++)
            {
				LoadAnimalPicture(animalsToShow[i], anchors[i+1]);
			}

			SetAnimalToDivine ();

            // Name trivia plays the voice tutorial first when GetIsFirstChallenge returns false,
            // and otherwise goes straight to the name intro. Every other challenge type plays the
            // sound intro.
            if (_data.ChallengeData.ChallengeType == Model.Challenge.NameTrivia)
            {
                if (!UsersModel.GetIsFirstChallenge())
                {
                    StartCoroutine(StartVOTutorial(OnVOTutorialComplete, _data.ChallengeData.ChallengeType));
                }
                else
                {
                    StartCoroutine(PlayTriviaNameIntro());
                }
            }
            else
            {
                StartCoroutine(PlayTriviaSoundIntro());
            }

            CheckNewDifficulty();
        }

        /// <summary>
        /// Clicks stay blocked until both tutorial clips have played for their returned lengths.
        /// The second clip is skipped when the purchases model reports the pack as bought.
        /// </summary>
        private IEnumerator StartVOTutorial(Action<Challenge> onPlayed, Challenge challengeType)
        {
            _canClickOnAnimal = false;
            var length = Service.SoundService.PlayLocalizedSound("Challenge/sfx_challenge_tutorial1");
            yield return new WaitForSeconds(length);

            if (!PurchasesModel.WasPackBought("com.valrerex.velterel.full"))
            {
                length = Service.SoundService.PlayLocalizedSound("Challenge/sfx_challenge_tutorial2");
                yield return new WaitForSeconds(length);
            }
            _canClickOnAnimal = true;

            // Records the tutorial as done and saves it before handing over to the intro.
            UsersModel.FirstChallengeComplete();
            _data.UsersModel.Save();

            if (onPlayed != null)
            {
                onPlayed(challengeType);
            }
        }

        private void OnVOTutorialComplete(Challenge challengeType)
        {
            if(challengeType == Challenge.NameTrivia)
            {
                StartCoroutine(PlayTriviaNameIntro());
            }
            else
            {
                StartCoroutine(PlayTriviaSoundIntro());
            }
        }

        private IEnumerator PlayTriviaSoundIntro()
        {
            _canClickOnAnimal = false;
            var length = SoundService.PlayLocalizedSound("Challenge/sfx_challenge_intro3");
            yield return new WaitForSeconds(length);

            // The sound path uses the area name as the folder and the area name followed by the
            // target animal name as the clip suffix.
            var animalSoundName = string.Format("AnimalsSFX/{0}/sfx_animal_{1}", _data.Area.ToString(), _data.Area.ToString() + _animalToDivine);
            length = SoundService.PlaySound(animalSoundName, SoundService.SoundType.SFX);
            yield return new WaitForSeconds(length);
            
            _canClickOnAnimal = true;
        }

        private IEnumerator PlayTriviaNameIntro()
        {
            _canClickOnAnimal = false;
            var length = SoundService.PlayLocalizedSound("Challenge/sfx_challenge_intro1");
            yield return new WaitForSeconds(length);

            var soundName = _data.Area.ToString() + "/Names/sfx_name_" + _animalToDivine;
            length = SoundService.PlayLocalizedSound(soundName);
            yield return new WaitForSeconds(length);

            _canClickOnAnimal = true;
        }

        // new difficulty check
        public void CheckNewDifficulty()
        {
            var user = _data.UsersModel.GetCurrentUser();
            // Same high-water-mark rule as the puzzle view. OnNewDifficulty receives AnimalsCount,
            // which is difficulty + 1.
            if (user.NewDifficultyLevelMsg[MiniGame.Challenge][_data.Area] < _data.ChallengeData.Difficulty)
            {
                OnNewDifficulty(AnimalsCount);
                user.SetNewDiffucultyLevelMessage(MiniGame.Challenge, _data.ChallengeData.Difficulty, _data.Area);
                _data.UsersModel.Save();
            }
        }

        // hints
        private void Update()
        {
            if (Time.time >= _hintTime)
            {
                _hintTime = Time.time + HintDelay + HintDuration;

                var animalTransform = _animalsPictures[_animalToDivine].transform;
                // Moves the hint two units along -Vector3.forward from the target picture.
                var pos = animalTransform.position - Vector3.forward * 2f;
                SimpleTutorialUtil.ShowHintAnimation(animalTransform, pos, 0.6f, false);
                SimpleTutorialUtil.PlayTapTutorial(animalTransform, pos, 0.6f);
            }
        }

		#region PRIVATE AND INTERNAL METHODS
		/// <summary>
		/// Starts from the cached seen-animals list and, when more than three animals are needed,
		/// adds random area animals that are not already in it. For example, at difficulty 4 (5
		/// animals) with 3 seen, 2 unseen animals are added. The additions go into the cached
		/// SeenAnimals list itself.
		/// </summary>
		private List<string> GetAnimalsToShow()
		{
			var toReturn = SeenAnimals;

            if(AnimalsCount > 3)
            {
                var count = AnimalsCount - SeenAnimals.Count;
                var missingAnimals = new List<string>(Config.GetAreaAnimals(_data.Area.ToString()));

                for (var i = 0; i < toReturn.Count; i++)
                {
                    var ind = missingAnimals.IndexOf(toReturn[i]);
                    // Takes the seen names out of the candidates so no animal is shown twice.
                    missingAnimals.RemoveAt(ind);
                }

                for (; count > 0; count--)
                {
                    var index = Random.Range(0, missingAnimals.Count - 1);
                    toReturn.Add(missingAnimals[index]);
                    missingAnimals.RemoveAt(index);
                }
            }
			return toReturn;
		}

		private int Difficulty
        {
			get
            {
				return _data.ChallengeData.Difficulty;
			}
		}

		private int AnimalsCount
        {
			get
            {
                return Difficulty + 1;
			}
		}

		/// <summary>
		/// Built on first access by mapping _data.Animals indices to names from the area's animal
		/// list, and reused for the life of the view.
		/// </summary>
		private List<string> SeenAnimals
        {    
			get
            {
				if(_seenAnimals == null)
                {
					_seenAnimals = new List<string>();
					var animals = Config.GetAreaAnimals(_data.Area.ToString());

					for(var i = 0; i < _data.Animals.Count; i++)
                    {
						_seenAnimals.Add(animals[_data.Animals[i]]);
					}
				}
				return _seenAnimals;
			}
		}

		private void LoadAnimalPicture(string animal, Transform anchor)
        {
			// The picture reuses the puzzle mesh path: the prefix, then the area, then the animal
			// name.
			var resourceName = MeshPathes.MiniGames.Puzzle + _data.Area + animal;
			var animalMesh = ViewUtil.CreateSimpleMesh(animal, resourceName, anchor);

			animalMesh.transform.localScale = new Vector3(0.45f, 0.45f, 1.0f);
			animalMesh.transform.localPosition = new Vector3(0, 0, -1.0f);

			// A fixed 3 x 4 collider gives every picture the same tap area whatever its mesh
			// shape.
			var collider = animalMesh.AddComponent<BoxCollider2D> ();
			collider.size = new Vector2 (3.0f, 4.0f);
			var touchDispatcher = animalMesh.AddComponent<TouchDispatcher> ();
			// The animal name stored here comes back as data in OnTouched, where it is compared
			// with _animalToDivine.
			touchDispatcher.SetData (animal);
			touchDispatcher.OnTouched = OnTouched;

			// Pictures are keyed by name, and Update, OnTouched and the hint all look them up by
			// that key.
			_animalsPictures [animal] = animalMesh;
		}

		private void OnTouched(object data, float time, int touchesCount)
        {
            // Every touch pushes the hint back and hides a visible one, even while clicks are
            // blocked.
            _hintTime = Time.time + HintDelay;
            SimpleTutorialUtil.HideHintIfPresent();

			if(!_canClickOnAnimal)
            {
                ProfilerUtils.Log("OnTouched. RETURN");
                return;
			}
            ProfilerUtils.Log("OnTouched"); 
			_clickedAnimal = data.ToString ();
			if (_animalToDivine == _clickedAnimal)
            {
				_canClickOnAnimal = false;

				// Clicks are blocked first so the success sequence cannot start twice.
				TweensUtil.DoBumpV2 (_animalsPictures [_clickedAnimal].transform);

				var delay = SoundService.PlaySound ("sfx_mini_game_great_job", SoundService.SoundType.SFX, 0);
				StartCoroutine (PlaySuccessAndExit (delay));
			}
            else if (! _selectedAnimals.Contains (_clickedAnimal))
            {
				_selectedAnimals.Add (_clickedAnimal);
				_canClickOnAnimal = false;

				var meshFilter = _animalsPictures[_clickedAnimal].GetComponent<MeshFilter>();

				// The wrong animal's mesh is darkened to 0.4 grey as a lasting mark.
				MeshUtil.ChangeColor(meshFilter.mesh, new Color(0.4f, 0.4f, 0.4f));

				SoundService.PlaySound ("sfx_memory_game_wrong_01", SoundService.SoundType.SFX);

				// Invoke uses the method name as a string, so TryAgain must keep that name.
				Invoke ("TryAgain", 1.0f);
			}
		}

		/// <summary>
		/// Waits for the first clip's length, then plays the localized success clip and waits for
		/// it before stopping hints and closing.
		/// </summary>
		private IEnumerator PlaySuccessAndExit(float delay)
        {
			yield return new WaitForSeconds (delay);
			delay = SoundService.PlayLocalizedSound(SoundService.Success);
			yield return new WaitForSeconds (delay);
            _hintTime = float.MaxValue;
            _selectedAnimals = null;
            SendCloseGame ();
		}

		private void SetAnimalToDivine()
        {
			var animals = Config.GetAreaAnimals(_data.Area.ToString());
			// CorrectAnimal is an index into the area's animal name list.
			_animalToDivine = animals[_data.CorrectAnimal];
            ProfilerUtils.Log("ANIMAL - " + _animalToDivine, 1);
		}

		private void TryAgain()
        {
            ProfilerUtils.Log("TryAgain");
            _canClickOnAnimal = true;
		}

		private void EndGame()
        {
            _hintTime = float.MaxValue;
            _selectedAnimals = null;
            // Hints are stopped at once, and the close is sent HintDuration (2.5 s) later.
            Invoke ("SendCloseGame", HintDuration);
		}

        private void SendCloseGame ()
		{
            // Listeners run before the close request is dispatched. The view's mediator forwards
            // that request onward.
            OnGameClosing();
			dispatcher.Dispatch (Velterel.Controller.ScreensEvent.WantCloseChallenge, true);
		}
		#endregion
	}
}
