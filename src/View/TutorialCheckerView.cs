/*
 * Marks a UI element while a given tutorial step and progress are active. On enable it asks
 * StepsTutorialService and, if the step is active, runs a custom effect callback or spawns a
 * UIParticle child once. The mediator calls OnTutorialStepChanged to re-check, which removes the
 * effect when the step is no longer active. TutorialStepTriggered reports completion only while
 * this view considers the step active.
 */
using UnityEngine;
using Velterel.Model;
using Velterel.View.Utils;
using Velterel.Constants;
using Velterel.Service;

namespace Velterel.View
{ 
	public class TutorialCheckerView : BaseViewUI 
	{
        [SerializeField]
        public string TargetTutorialStepId;

        [SerializeField]
        public int TargetTutorialStepProgress;

        Components.UIParticle _collectionsParticles;
        bool _isActive;

        System.Action _customEffectCreationCallback;

        void OnEnable()
        {
            // With an empty id nothing is checked on enable; the view stays idle until a
            // step-change event.
            if (!string.IsNullOrEmpty(TargetTutorialStepId))
            {
                Check();
            }
        }

        /// <summary>
        /// Проверка выполнения шага обучения
        /// </summary>
        public void Check()
        {
            _isActive = StepsTutorialService.Instance().IsStepActive(TargetTutorialStepId, TargetTutorialStepProgress);

            if (_isActive)
            {
                Activate();
            }
        }

        /// <summary>
        /// Получен триггер выполнения шага обучения. Засчитываем шаг
        /// </summary>
        public void TutorialStepTriggered()
        {
            if (_isActive)
            {
                StepsTutorialService.Instance().CompleteStep(TargetTutorialStepId, TargetTutorialStepProgress);
            }
        }
        
        /// <summary>
        /// Шаг обучения изменился
        /// </summary>
        public void OnTutorialStepChanged()
        {
            _isActive = StepsTutorialService.Instance().IsStepActive(TargetTutorialStepId, TargetTutorialStepProgress);

            if (_isActive)
            {
                Activate();
            }
            else
            {
                RemoveEffect();
            }
        }
        
        public void OnLocationChanged(Area area)
        {
            // Uses a fixed step id with this view's progress value, then toggles the particles by
            // the area's lock state; _collectionsParticles is set only by DisplayEffect, so the
            // effect must already exist.
            bool isStepActive = StepsTutorialService.Instance().IsStepActive("tutorial_step_click_area", TargetTutorialStepProgress);
            
            if(isStepActive)
            {
                if(Config.IsAreaLocked(area))
                {
                    _collectionsParticles.StopParticles();
                }
                else
                {
                    _collectionsParticles.ActivateParticles();
                }
            }
        }

        public void SetCustomEffectCallback(System.Action customEffectCallback)
        {
            _customEffectCreationCallback = customEffectCallback;
        }

        public void RemoveEffect()
        {
            if(_collectionsParticles != null)
            {
                _collectionsParticles.StopParticles();
                // Destroys the component, not its game object; Unity then compares the reference
                // equal to null, so a later DisplayEffect spawns a fresh one.
                Destroy(_collectionsParticles);
            }
        }

        private void Activate()
        {
            // A custom callback replaces the particles entirely, and RemoveEffect does not undo
            // what it created.
            if (_customEffectCreationCallback != null)
            {
                _customEffectCreationCallback();
            }
            else
            {
                DisplayEffect();
            }
        }

        private void DisplayEffect()
        {
            // Creating only when absent keeps repeated activations from stacking particle
            // instances.
            if (_collectionsParticles == null)
            {
                ProfilerUtils.StartProfile("UIParticle");
                _collectionsParticles = ViewUtil.Instantinate<Velterel.View.Components.UIParticle>(UIPrefabPathes.Common.UIParticles, gameObject.transform, false);
                // The spawned child is sized to this element's RectTransform.
                _collectionsParticles.AlignToTransform(gameObject.transform as RectTransform);
                ProfilerUtils.StopProfile("UIParticle");
            }
        }
    }
}
