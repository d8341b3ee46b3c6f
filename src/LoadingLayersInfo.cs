using Velterel.Model;
using UnityEngine;

public class LoadingLayersInfo
{
    public string[] layers;
    public GameObject[] layersObjects;
    public Area area;
}
