using System;
using System.Collections;
using UnityEngine;

public class DelayCallManager : MonoBehaviour
{
    public static DelayCallManager Instance { get; private set; }

    public static void Init()
    {
        if (Instance != null)
        {
            return;
        }

        GameObject managerObject = new GameObject("DelayCallManager");
        DontDestroyOnLoad(managerObject);
        Instance = managerObject.AddComponent<DelayCallManager>();
    }

    public void DelayMethodCall(Action method, float delay)
    {
        StartCoroutine(CallAfterDelay(method, delay));
    }

    private IEnumerator CallAfterDelay(Action method, float delay)
    {
        yield return new WaitForSeconds(delay);
        method();
    }
}
