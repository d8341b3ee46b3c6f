using Velterel.Model;
using Velterel.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuLocation : MonoBehaviour
{
    [SerializeField]
    private GameObject _layerSky;
    [SerializeField]
    private GameObject _layerFar;
    [SerializeField]
    private GameObject _layerBack;
    [SerializeField]
    private GameObject _layerMiddle;
    [SerializeField]
    private GameObject _layerFront;

    public GameObject LayerSky
    {
        get
        {
            return _layerSky;
        }
    }

    public GameObject LayerFar
    {
        get
        {
            return _layerFar;
        }
    }

    public GameObject LayerBack
    {
        get
        {
            return _layerBack;
        }
    }

    public GameObject LayerMiddle
    {
        get
        {
            return _layerMiddle;
        }
    }

    public GameObject LayerFront
    {
        get
        {
            return _layerFront;
        }
    }

    public LoadingLayersInfo GetLayersToLoad(Area area)
    {
        return new LoadingLayersInfo
        {
            layers = new string[]{
                BaseAreaView.LAYER_BACK,
                BaseAreaView.LAYER_FAR,
                BaseAreaView.LAYER_FRONT,
                BaseAreaView.LAYER_MIDDLE,
                BaseAreaView.LAYER_SKY
            },
            layersObjects = new GameObject[]
            {
                _layerBack,
                _layerFar,
                _layerFront,
                _layerMiddle,
                _layerSky
            },
            area = area
        };
    }

    public void LoadLayers(Area area, bool asyncLoad, System.Action onFinished = null)
    {
        StartCoroutine(LoadLayersAsync(area, asyncLoad, onFinished));
    }

    public IEnumerator LoadLayersAsync(Area area, bool asyncLoad, System.Action onFinished = null)
    {
        var layers = new string[]
        {
            BaseAreaView.LAYER_BACK,
            BaseAreaView.LAYER_FAR,
            BaseAreaView.LAYER_FRONT,
            BaseAreaView.LAYER_MIDDLE,
            BaseAreaView.LAYER_SKY
        };
        var layersObjects = new GameObject[]
        {
            _layerBack,
            _layerFar,
            _layerFront,
            _layerMiddle,
            _layerSky
        };

        for (var layerIndex = 0; layerIndex < layers.Length; layerIndex++)
        {
            var mesh = Resources.Load<Mesh>("Meshes/Menu/" + area + "/" + layers[layerIndex]);
            if (mesh != null)
            {
                layersObjects[layerIndex].GetComponent<MeshFilter>().mesh = mesh;
            }

            if (asyncLoad)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForEndOfFrame();
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
