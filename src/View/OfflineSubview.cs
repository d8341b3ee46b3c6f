/*
 * Plays the offline intro sound sequence for an area and signals the owner when it ends. StartWith
 * reads the area, stops music and waits a frame before the title voice-over. Once the title's
 * length plus 0.2 s has passed, the script and looping sound start, and the handler set through
 * SetFinishHandler is called after a further delay. Delays started with CallFuncAfterDelay are
 * tracked in a list so they can be stopped together, and FlushData tears the whole view down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Model;
using Velterel.Service;
using UnityEngine;

namespace Velterel.View
{
    public class OfflineSubview : BaseView
    {
        protected Area _location;
        private Action _onFinish;
        protected float _voScriptLength;
        protected float _voLoopLength;

        private List<IEnumerator> _coroutines = new List<IEnumerator>();

        public override void StartWith(BaseViewUI viewUI, object parameters)
        {
            base.StartWith(viewUI, parameters);
            // parameters must hold a boxed integer value; it is unboxed to int and then cast to
            // Area.
            _location = (Area)(int)parameters;
            SoundService.StopMusic();
            StartCoroutine(PlayOfflineGameTitle());
        }

        public void SetFinishHandler(Action callBack)
        {
            _onFinish = callBack;
        }

        private IEnumerator PlayOfflineGameTitle()
        {
            yield return new WaitForEndOfFrame();

            // The title key uses the current area from EnvironmentManager, not _location.
            var offlineTitle = string.Format("{0}/IntroOffline/sfx_offline_{0}_title", EnvironmentManager.GetCurrentArea().ToString());
            var soundLength = SoundService.PlayLocalizedSound(offlineTitle);
            // With a 3 s title clip, the script and loop start about 3.2 s after the frame wait.
            CallFuncAfterDelay(soundLength + 0.2f, AfterVOTitlePlayedFunc);
        }

        private void AfterVOTitlePlayedFunc()
        {
            OnAfterVOTitlePlayed();
        }

        protected virtual void OnAfterVOTitlePlayed()
        {
            PlayVOScript();
            PlayLoopSound();
            CallFuncAfterDelay(_voScriptLength, OnFinish);
        }

        protected void PlayVOScript()
        {
            // The area name is concatenated into the format string and also fills {0}, so for an
            // area named X the key is X/IntroOffline/sfx_offline_X_script.
            var scriptSound = string.Format(_location + "/IntroOffline/sfx_offline_{0}_script", _location);
            // The base OnAfterVOTitlePlayed waits this long before finishing, so this must be set
            // before that delay is scheduled.
            _voScriptLength = SoundService.PlayLocalizedSound(scriptSound);
        }

        protected void PlayLoopSound()
        {
            var loopSound = string.Format("AnimalsSFX/{0}/sfx_offline_{0}_loop", _location);
            // Played looping; the returned length is what OfflineSeaView waits on before
            // finishing.
            _voLoopLength = SoundService.PlaySoundAndGetLength(loopSound, SoundService.SoundType.SFX, true, 0);
        }

        public void FlushData()
        {
            SoundService.ProcessScreenSwitching();
            ProfilerUtils.Log("FlushData", 0, 100);

            for (int i = 0; i < _coroutines.Count; i++)
            {
                StopCoroutine(_coroutines[i]);
            }

            // Only delays started through CallFuncAfterDelay were stopped above. The list is now
            // null, so CallFuncAfterDelay must not be called after FlushData.
            _coroutines = null;
            _onFinish = null;
            Destroy(gameObject);
        }

        protected void StopDelayedCoroutines()
        {
            // Returns early once FlushData has nulled the list.
            if (_coroutines == null)
                return;

            for (int i = 0; i < _coroutines.Count; i++)
            {
                StopCoroutine(_coroutines[i]);
            }

            // Clearing the list lets it track later delays.
            _coroutines.Clear();
        }

        protected void PlayFinishSound(bool stopSound = true)
        {
            if (stopSound)
            {
                SoundService.StopSoundEffectByID(0, true);
            }

            var endingSound = string.Format(_location + "/IntroOffline/sfx_offline_{0}_ending", _location);
            var soundLength = SoundService.PlayLocalizedSound(endingSound);
            // This finish wait is not added to the list, so StopDelayedCoroutines leaves it
            // running.
            StartCoroutine(FinishSoundCoroutine(soundLength));
        }

        private IEnumerator FinishSoundCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnFinish();
        }

        protected void OnFinish()
        {
            if (_onFinish != null)
                _onFinish();
        }

        private IEnumerator StartLoopSoundCoroutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            PlayLoopSound();
        }

        protected void CallFuncAfterDelay(float time, Action func)
        {
            var coroutine = DelayCoroutine(time, func);
            StartCoroutine(coroutine);
            // The IEnumerator is kept so that StopCoroutine can later stop this exact run.
            _coroutines.Add(coroutine);
        }

        private IEnumerator DelayCoroutine(float time, Action func)
        {
            yield return new WaitForSeconds(time);

            if (func != null)
                func();
        }
    }
}
