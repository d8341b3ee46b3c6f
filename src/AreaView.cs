/*
 * A view that runs the base start-up and then writes a debug log entry; it holds no state of its
 * own.
 */
using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Popups;
using UnityEngine;
using Velterel.Constants;
using Velterel.Utils;
using Velterel.View;
using Velterel.View.Tutorial;

public class AreaView : BaseView
{
	public AreaView()
	{
	}

	public override void StartWith (BaseViewUI viewUI, object parameters)
	{
		base.StartWith (viewUI, parameters);

		Debug.Log(1);
	}
}
