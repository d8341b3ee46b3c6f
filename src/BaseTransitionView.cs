/*
 * Loads, clears, scales and reparents the three mesh parts of an area transition. Init must set
 * the transition id before LoadMeshes, because the coroutine builds each resource path from that
 * id.
 */
using System.Collections;
using UnityEngine;

public class BaseTransitionView : MonoBehaviour {
    [SerializeField]
    private MeshFilter[] _parts;
    private Velterel.Model.AreaTransition _transitionId;

    public void Init(Velterel.Model.AreaTransition transitionId) {
        _transitionId = transitionId;
    }

    public void LoadMeshes(bool async = false) {
        StartCoroutine(LoadMeshesCoroutine(async));
    }

    public void RemoveMeshes() {
        for(int i = 0; i < 3; i++) {
            _parts[i].mesh = null;
        }
    }

    public void ScaleTransitionForMenu() {
        transform.localScale = new Vector3(2.63f, 2.63f, 1);
    }

    public void ScaleTransitionForLocation() {
        transform.localScale = new Vector3(1.54f, 1.54f, 1);
    }

    public void SetNewParent(Transform newParent) {
        transform.SetParent(newParent);
        transform.localPosition = Vector3.zero;
    }

    private IEnumerator LoadMeshesCoroutine(bool async) {
        // A part's path is Meshes/Transition/<id>_ plus its 1-based number, so index 0 loads
        // <id>_1 and index 2 loads <id>_3.
        string path = "Meshes/Transition/" + _transitionId.ToString() + "_";

        for (int i = 0; i < 3; i++) {
            // Only parts whose mesh has no vertices are loaded, and in async mode each load waits
            // for the end of a frame.
            if (_parts[i].mesh.vertexCount == 0)
            {
                _parts[i].mesh = Resources.Load<Mesh>(path + (i + 1));

                if (async) {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }

    /// <summary>
    /// Puts the view back to idle: meshes cleared, location scale restored, no parent, inactive.
    /// </summary>
    public void Reset() {
        RemoveMeshes();
        ScaleTransitionForLocation();
        transform.SetParent(null);
        gameObject.SetActive(false);
    }
}
