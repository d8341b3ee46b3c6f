/*
 * Shows a particle effect beside the collections button while the collectibles model's static flag
 * is on. The particle object is created only the first time it is needed, under the button's
 * parent. Stopping does nothing until that object exists.
 */
using Velterel.Constants;
using Velterel.Model;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;

public class CollectibleButton : MonoBehaviour
{
    [SerializeField] private UIParticle _collectionsParticles;

    [SerializeField] private GameObject _collectionsBtn;

    /// <summary>
    /// The flag is checked on every call, so a call made while it is off creates nothing.
    /// </summary>
    public void TryShowParticles()
    {
        if (CollectiblesModel.isCollectibleParticleActive)
        {
            CreateParticlesIfNotYet();

            _collectionsParticles.ActivateParticles();
        }
    }

    public void TryStopParticles()
    {
        if (_collectionsParticles != null)
        {
            _collectionsParticles.StopParticles();
        }
    }

    private void CreateParticlesIfNotYet()
    {
        if (_collectionsParticles == null)
        {
            _collectionsParticles = ViewUtil.Instantinate<UIParticle>(UIPrefabPathes.Common.UIParticles, _collectionsBtn.transform.parent, false);
        }
    }
}
