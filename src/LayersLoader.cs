/*
 * Loads meshes from Resources by area name and swaps them onto the MeshFilters of named children
 * of this transform. A path of "FairLayers" fills four combined fair layers. Any other path fills
 * five menu layers and five location layers, both from the same five file names. Child names and
 * file names are paired by array index. A child keeps its current mesh when the load returns null.
 */
using UnityEngine;

public class LayersLoader : MonoBehaviour
{
    public void LoadLayers(string areaName, string path)
    {
       string[] MenuLayers = new string[]
       {
        "MenuSky",
        "MenuFar",
        "MenuBack",
        "MenuMiddle",
        "MenuFront",
       };

       string[] LocationLayers = new string[]
       {
        "LocationSky",
        "LocationFar",
        "LocationBack",
        "LocationMiddle",
        "LocationFront",
       };

        string[] FileNames = new string[]
        {
        "LayerSkyNew",
        "LayerFarNew",
        "LayerBackNew",
        "LayerMiddleNew",
        "LayerFrontNew",
        };

        // Paired by index with FairFileNames, so both arrays must keep the same length and order.
        string[] FairLayerChildName=new string[]
        {
            "CombinedBack_1",
            "CombinedBack_2",
            "CombinedBack_3",
            "CombinedFront",
        };

        string[] FairFileNames=new string[]
        {
            "combined_back_1",
            "combined_back_2",
            "combined_back_3",
            "combined_front",
        };


        // Any other value, null included, takes the menu and location branch.
        if (path == "FairLayers")
        {
            for (int i = 0; i < FairFileNames.Length; i++)
            {
                // For example, areaName "Forest" loads
                // "Meshes/ForestLocation/Fair/combined_back_1" for index 0.
                Mesh meshTemp = Resources.Load<Mesh>("Meshes/" + areaName + "Location/Fair/" + FairFileNames[i]);
                if(meshTemp != null)
                transform.FindChild(FairLayerChildName[i]).transform.GetComponent<MeshFilter>().mesh = meshTemp ;
            }
        }
        else
        {
            // FileNames is indexed together with both MenuLayers and LocationLayers, so all three
            // arrays must stay five long and in the same order.
            for (int i = 0; i < MenuLayers.Length; i++)
            {
                Mesh meshTemp = Resources.Load<Mesh>("Meshes/Menu/" + areaName + "/" + FileNames[i]);
                if (meshTemp != null)
                    transform.FindChild(MenuLayers[i]).transform.GetComponent<MeshFilter>().mesh = meshTemp;
            }

            for (int i = 0; i < LocationLayers.Length; i++)
            {
                Mesh meshTemp = Resources.Load<Mesh>("Meshes/" + areaName + "Location/Area/Layers/" + FileNames[i]);
                if (meshTemp != null)
                    transform.FindChild(LocationLayers[i]).transform.GetComponent<MeshFilter>().mesh = meshTemp;
            }
        }
    }
}
