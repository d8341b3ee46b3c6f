/*
 * Once at Start, moves this object vertically to the bottom edge of the view, keeping its x and z.
 */
using UnityEngine;
using Velterel.Constants;

namespace Velterel.MusicalHelpers
{
	public class BottomAnchor: MonoBehaviour
	{
		#region UNO METHODS

		private void Start()
		{
			Transform tr = this.gameObject.transform;

			tr.position = new Vector3(tr.position.x, -ViewValues.ViewHeightHalf, tr.position.z);  
		}

		#endregion UNO METHODS
	}
}
