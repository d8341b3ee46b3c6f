/*
 * Manages one bonus panel loaded from Resources. CreateAndFadeIn instantiates it under the root
 * and fades it in, Play starts it with a finish callback, and HideAndDestroy fades it out after a
 * delay. CreateAndFadeIn must come first, because the other two use the panel it creates.
 */
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.OutroManagers
{
    public class BonusPanelManager
    {
        private Transform _rootTransform;
        private int _progress;
        private bool _useExternalParticles;

        private BonusPanel _bonusPanel;


        public BonusPanelManager(Transform rootTransform, int progress, bool useExternalParticles)
        {
            _rootTransform = rootTransform;
            _progress = progress;
            _useExternalParticles = useExternalParticles;
        }

        public void CreateAndFadeIn()
        {
            var bonusPanelPrefab = Resources.Load<BonusPanel>(GamePrefabPathes.Common.BonusPanel);
            _bonusPanel = ViewUtil.Instantinate(bonusPanelPrefab, _rootTransform);
            _bonusPanel.transform.localPosition = new Vector3(0, 0, -3);
            // The panel is given one less than the stored progress; for example, progress 3 passes
            // 2.
            _bonusPanel.FadeIn(_progress - 1);
        }

        public void Play(System.Action OnFinished)
        {
            // The callback is assigned before Play, so it is in place when the panel starts.
            _bonusPanel.OnFinished = OnFinished;

            _bonusPanel.Play(_useExternalParticles);
        }

        public void HideAndDestroy(float delay)
        {
            _bonusPanel.FadeOutAndDestory(delay);
        }
    }
}
