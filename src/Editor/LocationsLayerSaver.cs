/*
 * A component whose SaveLayers method takes an area name and asset type and has an empty body.
 */
using UnityEngine;

public class LocationsLayerSaver : MonoBehaviour
{
    public void SaveLayers(string Area, string assetType)
    {
    }

}
