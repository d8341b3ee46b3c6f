using Velterel.Model;
using UnityEngine;

public class LocationLayersScript : MonoBehaviour
{
    [SerializeField]
    private GameObject _skyAnchor;
    [SerializeField]
    private GameObject _farAnchor;
    [SerializeField]
    private GameObject _backAnchor;
    [SerializeField]
    private GameObject _middleAnchor;
    [SerializeField]
    private GameObject _frontAnchor;

    public void LoadLayers(Area area)
    {
      
    }
}
