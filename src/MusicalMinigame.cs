/*
 * Runs a band scene in which each animal's loop keeps playing and a tap toggles that animal
 * between audible and muted. After a short delay it takes the area from the object name, attaches
 * tap handlers, loads the sounds and starts the background and animal loops together. Taps then
 * flip the per-animal state, channel volume and animation. Close tears down the skeletons and the
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Velterel.View.Components;
using Velterel.Model;
using Velterel.Service;
using Velterel.Constants;

public class MusicalMinigame : MonoBehaviour
{
	#region SITUATION ATTRIBUTES

	[SerializeField]
	private GameObject[] _animals;
	private string _area;
	private TouchDispatcher touchDispatcher;

	public bool isTutorialActive;

	/// <summary>
	/// Both maps are keyed by animal object name, so names must be unique; Dictionary.Add throws on
	/// a duplicate during init.
	/// </summary>
	private Dictionary<string, bool> _playingMusic = new Dictionary<string, bool>();
	private Dictionary<string, int> _musicChannel = new Dictionary<string, int>();

	#endregion SITUATION ATTRIBUTES

	#region GAME METHODS

	private void Awake()
	{
		this.isTutorialActive = false;
		this.StartCoroutine(this.InitWIthDelay());
	}

	public Transform GetCentralAnimal()
	{
		// Index 1 is taken as the central animal, so the array needs at least two entries.
		return this._animals[1].transform;
	}

	private System.Collections.IEnumerator InitWIthDelay()
	{
		yield return new WaitForSeconds(0.1f);

		this._area = this.gameObject.name;
		// The instance carries its prefab name, e.g. "JungleScene(Clone)", so stripping the suffix
		// leaves "Jungle", which picks the sound folder.
		this._area = this._area.Replace("Scene(Clone)", string.Empty);

		string musicPath = "MusicalBand/" + this._area;

		for (int i = 0; i < this._animals.Length; i++)
		{
			string animalName = this._animals[i].name;

			this.touchDispatcher = this._animals[i].AddComponent<TouchDispatcher>();
			this.touchDispatcher.OnTouchUp = this.OnAnimalClick;
			this.touchDispatcher.SetData(this._animals[i]);

			this._playingMusic.Add(animalName, false);
			// Animal channels start at 1, and the background loop below uses channel 0.
			this._musicChannel.Add(animalName, i + 1);

			string musicURL = musicPath + "/" + animalName;

			SoundService.LoadAndCacheSounds(musicURL, SoundService.SoundType.SFX);
		}

		string musicBackGroundURL = musicPath + "/background";

		SoundService.LoadAndCacheSounds(musicBackGroundURL, SoundService.SoundType.SFX);
		SoundService.PlaySound(musicBackGroundURL, SoundService.SoundType.SFX, 0, true, true, 0.35f);

		// Exactly three animal loops are started, which needs at least three animals. They start
		// with a final argument of 0 and keep running, and StartSoundPlay and StopPlay then only
		// change each channel's volume.
		for (int i = 0; i < 3; i++)
		{
			SoundService.PlaySound(musicPath + "/" + this._animals[i].name, SoundService.SoundType.SFX, this._musicChannel[this._animals[i].name], true, true, 0);
		}
	}

	private void OnAnimalClick(object data)
	{
		if (this.isTutorialActive)
		{
			return;
		}

		GameObject animal = data as GameObject;

		if (this._playingMusic[animal.name])
		{
			this.StopPlay(animal.name);

			this.PlayAnimalAnimation(animal, "idle");
		}
		else
		{
			this.StartSoundPlay(animal.name, this._area);

			this.PlayAnimalAnimation(animal, "action");
		}
	}

	private void StartSoundPlay(string animalName, string area)
	{
		this._playingMusic[animalName] = true;

		// The jungle lion is restarted on its channel at full level rather than just unmuted.
		if (this._area == Area.Jungle.ToString() && animalName == JungleAnimals.Lion.ToString())
		{
			string musicPath = "MusicalBand/" + this._area;
			SoundService.PlaySound(musicPath + "/" + animalName, SoundService.SoundType.SFX, this._musicChannel[animalName], true, true, 1);
		}
		else
		{
			SoundService.ChangeVolume(this._musicChannel[animalName], 1.0f);
		}
	}

	private void StopPlay(string animalName)
	{
		this._playingMusic[animalName] = false;
		SoundService.ChangeVolume(this._musicChannel[animalName], 0.0f);
	}

	private void PlayAnimalAnimation(GameObject animal, string animation)
	{
		ArmatureContainer armature = animal.GetComponent<ArmatureContainer>();
		armature.GotoAndPlay(animation);
	}

	public void Close()
	{
		ProfilerUtils.StartProfile("CloseMusical");
		this.touchDispatcher = null;

		this._playingMusic = null;
		this._musicChannel = null;

		ArmatureContainer armature;

		for (int i = 0; i < this._animals.Length; i++)
		{
			armature = this._animals[i].GetComponent<ArmatureContainer>();

			armature.Animation.Stop();
			armature.DestroyArmature();

			Destroy(armature);
		}
		this._animals = null;
		ProfilerUtils.StopProfile("CloseMusical");

		Destroy(this.gameObject);
	}

	#endregion GAME METHODS
}
