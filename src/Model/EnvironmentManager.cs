/*
 * Holds process-wide static state: the current area, which starts as Jungle, the last active
 * animal index and an in-fair flag. The interface methods and the static accessors read and write
 * the same fields, so both routes see one value.
 */
using UnityEngine;

namespace Velterel.Model
{
    public class EnvironmentManager : IEnvironmentManager
	{
        private static Area _currentArea = Area.Jungle;

		/// <summary>
		/// These are 0 and false until they are set.
		/// </summary>
		private static int _lastActiveAnimal;
		private static bool _isInFair;

		Area IEnvironmentManager.GetCurrentArea()
        {
            return _currentArea;
        }
		
		void IEnvironmentManager.SetCurrentArea(Area area)
        {
            _currentArea = area;
        }

        public static Area GetCurrentArea()
        {
            return _currentArea;
        }

        public static void SetCurrentArea(Area area)
		{			
			_currentArea = area;
		}

		public static int GetLastAnimalIndex()
		{
			return _lastActiveAnimal;
		}

		public static void SetLastAnimalIndex(int index)
		{
			_lastActiveAnimal = index;
		}

		public static bool GetIsInFair()
		{
			return _isInFair;
		}

		public static void SetIsInFair(bool isInFair)
		{
			_isInFair = isInFair;
		}
	}
}
