/*
 * Creates a full-view tinted quad under a given root and fades its colour in, then later fades it
 * back out with a completion callback, using the supplied MonoBehaviour to run the fades. FadeIn
 * must run before FadeOut, because FadeIn creates the quad and keeps the mesh that FadeOut
 * animates.
 */
using Velterel.Constants;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.OutroManagers
{
    public class BackgroundManager
    {
        private Transform _rootTransform;
        private MonoBehaviour _monoBehaviour;
        private Mesh _mesh;
        public BackgroundManager(Transform rootTransform, MonoBehaviour monoBehaviour)
        {
            _rootTransform = rootTransform;
            _monoBehaviour = monoBehaviour;
        }

        public void FadeIn()
        {
            var go = ViewUtil.CreateQuadWith("Back", ColorUtil.FromHex("305164", 0), ViewValues.ViewWidth, ViewValues.ViewHeight, new Vector2(.5f, .5f));
            go.transform.SetParent(_rootTransform, worldPositionStays: false);
            go.transform.localPosition = new Vector3(0, 0, -1);

            _mesh = go.GetComponent<MeshFilter>().mesh;
            
            // The same hex colour is used at both ends; only the second FromHex argument changes,
            // from 0 to 178, over 0.3 s.
            FadingUtil.FadeMesh(_mesh, _monoBehaviour, ColorUtil.FromHex("305164", 0), ColorUtil.FromHex("305164", 178), .3f);
        }    

        public void FadeOut(System.Action OnFinish)
        {
            // Uses the fade-in values in reverse and hands OnFinish to the fade.
            FadingUtil.FadeMesh(_mesh, _monoBehaviour, ColorUtil.FromHex("305164", 178), ColorUtil.FromHex("305164", 0), .3f, 
                OnFinish
            );
        }
    }
}
