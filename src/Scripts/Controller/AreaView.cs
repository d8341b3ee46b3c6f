using Velterel.Controller;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Popups;
using TouchScript.Utils;
using UnityEngine;
using Velterel.Constants;
using Velterel.Lang;
using Velterel.Utils;
using Velterel.View;
using Velterel.View.Dialogue;
using Velterel.View.Dialogue.Data;
using Velterel.View.Sheets;
using Velterel.View.Tutorial;
using TouchScript.Gestures;
using UnityEngine.Experimental.PlayerLoop;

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
