/*
 * Adds nothing to OfflineSubview; all behaviour is inherited.
 */
using UnityEngine;
using Velterel.Service;
using Velterel.View.Utils;
using Velterel.Constants;
using Velterel.View.Components;

namespace Velterel.View
{
	public class OfflineJungleView : OfflineSubview
	{
	}
}
