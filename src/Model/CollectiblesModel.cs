/*
 * Keeps, per user, which collectible indices are unlocked in each area, plus a flag for showing
 * the collectible particle. Both are stored in PlayerPrefs under keys ending in "_" and the user
 * name. Load must run before anything else, because it creates the static dictionary and rebuilds
 * it from JSON that maps area names to index lists. Unlock raises the flag, adds the index once
 * and saves at once. ResetParticlesFlag clears the flag and saves.
 */
using System.Collections.Generic;

using UnityEngine;

using Com.Viperstudio.Utils;
using Velterel.Constants;

using System.IO;

namespace Velterel.Model
{
    public class CollectiblesModel : ICollectiblesModel
	{
		//*****************************************************
		//  CONSTANTS
		//*****************************************************

        private const string COLLECTIBLES_KEY = "collectibles";
        private const string COLLECTIBLESICON_KEY = "collectibles_showicon";

		//*****************************************************
		//  PRIVATE/PROTECTED MEMBERS
		//*****************************************************

        public static bool isCollectibleParticleActive = false;

		private static Dictionary<Area, List<int>> _collectibles;

		//*****************************************************
		//  ICollectiblesModel METHODS
		//*****************************************************

        void ICollectiblesModel.Unlock(Area area, int index)
        {
			UnlockImpl(area, index);
        }

        void ICollectiblesModel.Load()
        {
			_collectibles = new Dictionary<Area, List<int>>();

			string savedCollectibles = PlayerPrefs.GetString(COLLECTIBLES_KEY + "_" + UsersModel.GetUserName());
			// With no saved data the dictionary stays empty, and the particle flag is not read.
			if(string.IsNullOrEmpty(savedCollectibles))
			{
				return;
			}

            TextReader tr = new StringReader(savedCollectibles);
            
            var item = Com.Viperstudio.Utils.Json.Deserialize(tr) as Dictionary<string, object>;
            foreach (KeyValuePair<string, object> kvp in item)
            {
                // Keys are area names. Enum.Parse throws on a name that is not an Area member.
                Area key = (Area)System.Enum.Parse(typeof(Area), kvp.Key);
                var indexes = new List<int>();
                List<object> lst = kvp.Value as List<object>;
                for (int i = 0; i < lst.Count; ++i)
                {
                    // Parsed through the value's string form, whatever numeric type the
                    // deserializer produced.
                    indexes.Add(int.Parse(lst[i].ToString()));
                }

                _collectibles.Add(key, indexes);
            }

            // The flag changes only when its key exists. Otherwise it keeps its current static
            // value.
            if (PlayerPrefs.HasKey(COLLECTIBLESICON_KEY + "_" + UsersModel.GetUserName()))
            {
                isCollectibleParticleActive = PlayerPrefs.GetInt(COLLECTIBLESICON_KEY + "_" + UsersModel.GetUserName()) == 1;
            }
        }

        void ICollectiblesModel.Save()
        {
			SaveImpl();
        }

        void ICollectiblesModel.ResetParticlesFlag()
        {
            isCollectibleParticleActive = false;
            SaveImpl();
        }

		public static List<int> GetUnlockedForArea(Area area)
		{
            if (_collectibles.ContainsKey(area))
            {
                List<int> setIndexes;
                _collectibles.TryGetValue(area, out setIndexes);
                // Returns the list held in the dictionary itself, so changes the caller makes to
                // it change the stored state.
                return setIndexes;
            }
            else
                return new List<int>();
		}

        //*****************************************************
        //  PRIVATE METHODS
        //*****************************************************

        private void UnlockImpl(Area area, int index)
        {
            // The flag is raised even if the index was already unlocked.
            isCollectibleParticleActive = true;

            List<int> setIndexes;

            if (!_collectibles.ContainsKey(area))
            {
                setIndexes = new List<int>();
                setIndexes.Add(index);
                _collectibles.Add(area, setIndexes);
            }
            else
            {
                _collectibles.TryGetValue(area, out setIndexes);
                if (!setIndexes.Contains(index))
                {
                    setIndexes.Add(index);
                }
            }

			SaveImpl();
        }

        private void SaveImpl()
        {
            ProfilerUtils.Log("CollectiblesModel.Save", 0, 100);

            string json = Com.Viperstudio.Utils.Json.Serialize(_collectibles);
            PlayerPrefs.SetString(COLLECTIBLES_KEY + "_" + UsersModel.GetUserName(), json);
			// The flag is stored as 1 or 0, matching the == 1 test in Load.
			PlayerPrefs.SetInt(COLLECTIBLESICON_KEY + "_" + UsersModel.GetUserName(), isCollectibleParticleActive ? 1 : 0);
        }
	}
}
