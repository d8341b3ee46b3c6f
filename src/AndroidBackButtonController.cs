/*
 * Polls Unity input every frame and treats the Escape key, which Unity reports for the Android
 * back button, as a request to close the open popup.
 */
using UnityEngine;
using Velterel.View;

public class AndroidBackButtonController:MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnCloseButtonClicked();	
		}
	}

	void OnCloseButtonClicked()
	{
		PopupSystem.Instance.CloseOpenedPopup();
        ProfilerUtils.Log("OnCloseButtonClicked", 2);
	}

    public static bool WasBackClicked()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }

        return false;
    }

}
