/*
 * Relays a UI button click to the handler in OnAddClicked.
 */
using UnityEngine;

namespace Velterel.View.Components
{
	public class AddUser : MonoBehaviour
	{
		public System.Action OnAddClicked = () => {};

		public void OnAddClick()
		{
			OnAddClicked();
		}
	}
}
