/*
 * Shows tutorial hints: a hand mesh that tweens in from the lower right toward a target and taps
 * or drags there, plus one-shot or looping bone animations placed over a container. Steps are
 * chained through nested DOTween OnComplete callbacks, so each stage starts only when the one
 * before it ends. Every live HintBehaviour adds its Hide to the shared static OnNeedHideHint
 * delegate, so HideHintIfPresent fades all current hints at once. The static hintHand field
 * separately keeps the latest tap-tutorial hand. The drag tutorial runs a coroutine on its
 * container's HintBehaviour that draws a dashed trail behind the moving hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using DG.Tweening;
using Velterel.Constants;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using Velterel.Utils;
using WorldClock = Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation.WorldClock;

namespace Velterel.View
{
    public static class SimpleTutorialUtil
    {
        /// <summary>
        /// Only PlayTapTutorial assigns this, so it holds the HintBehaviour of the most recent tap
        /// hand. An earlier hand is overwritten without being hidden.
        /// </summary>
        private static HintBehaviour hintHand;
        /// <summary>
        /// A missing BoxCollider2D on the anchor makes GetPaticlesPosition throw a
        /// NullReferenceException. The catch only logs it, so the caller carries on.
        /// </summary>
        public static void ShowHintForActiveAnimal(Transform transformAnchor, float scale = 0.6f, float animationScale = 1f, bool loopAnimation = false, bool showHintAnimation = true)
        {
            try
            {
                var paticlesPosition = GetPaticlesPosition(transformAnchor);
                if (showHintAnimation)
                {
                    ShowHintAnimation(transformAnchor, paticlesPosition, animationScale, loopAnimation);
                }
                PlayTapTutorial(transformAnchor, paticlesPosition, scale);
            }
            catch(Exception e)
            {
                ProfilerUtils.Log("ShowHintForActiveAnimal. FAIL - " + e.Message, 2);
            }
        }

        /// <summary>
        /// The result is the anchor position plus the collider offset scaled per axis by
        /// lossyScale, with rotation ignored and z fixed at -15. Example: position (2,1), offset
        /// (0.5,-0.2) and lossyScale (2,2) give (3, 0.6, -15).
        /// </summary>
        public static Vector3 GetPaticlesPosition(Transform transformAnchor)
        {
            var collider2D = transformAnchor.gameObject.GetComponent<BoxCollider2D>();
            var x = transformAnchor.position.x + collider2D.offset.x * transformAnchor.lossyScale.x;
            var y = transformAnchor.position.y + collider2D.offset.y * transformAnchor.lossyScale.y;
            return new Vector3(x , y, -15f);
        }

        /// <summary>
        /// This runs Hide on every HintBehaviour still alive. With none alive, only the initial
        /// empty lambda runs, so it does nothing.
        /// </summary>
        public static void HideHintIfPresent()
        {
          OnNeedHideHint();
        }

        /// <summary>
        /// This reaches only the latest tap hand. Unity's overloaded null check treats a destroyed
        /// hand as null, so a hand that already finished is skipped.
        /// </summary>
        public static void DestoryHintIfPresent()
        {
            if (hintHand != null && hintHand.gameObject!=null)
            {
                hintHand.Hide();
            }
        }

        /// <summary>
        /// localPosition is set after parenting, so the position is always read in the parent's
        /// local space whatever worldPositionStays is.
        /// </summary>
        public static Transform CreateSimpleHand(Transform parent, Vector3 position, bool worldPositionStays = false)
        {
            GameObject hintHandGO = ViewUtil.CreateSimpleMesh("Hand", MeshPathes.Common.Hand);
            hintHandGO.transform.SetParent(parent, worldPositionStays);
            hintHandGO.transform.localPosition = position;
            return hintHandGO.transform;
        }

 
 

        /// <summary>
        /// X and Y move as two separate tweens of equal length, and only the Y tween is returned.
        /// An OnComplete a caller attaches therefore fires when both axes end. Z is not moved.
        /// </summary>
        public static Tweener FancyMoveLocal(Transform transform, Vector3 target, float time)
        {
            transform.DOLocalMoveX(target.x, time).SetEase(Ease.Linear);
            return transform.DOLocalMoveY(target.y, time).SetEase(Ease.Linear);
        }
        
        /// <summary>
        /// X moves linearly while Y eases in quadratically, so the path bends. The returned Y tween
        /// decides when the caller's OnComplete fires.
        /// </summary>
        public static Tweener FancyMove(Transform transform, Vector3 target, float time)
        {
            transform.DOMoveX(target.x, time).SetEase(Ease.Linear);
            return transform.DOMoveY(target.y, time).SetEase(Ease.InQuad);
        }



        /// <summary>
        /// The screen point is converted through the main camera and z is forced to -10. The Right
        /// animation plays once and then destroys itself.
        /// </summary>
        public static void ShowCorrectTapAnimation(Transform container, Vector2 touchPosition, float scale = 0.6f)
        {
            var rightPosition = Camera.main.ScreenToWorldPoint(touchPosition);
            rightPosition.Set(rightPosition.x, rightPosition.y, -10f);
            PlayAnimation(BoneAnimations.SupportDirectory, BoneAnimations.Names.Right, container, rightPosition, scale);
        }

        public static Armature ShowHintAnimation(Transform container, Vector3 targetPosition, float scale = 0.6f, bool loopAnimation = false)
        {
            return PlayAnimation(BoneAnimations.SupportDirectory, BoneAnimations.Names.Hint, container, targetPosition, scale, loopAnimation);
        }

        /// <summary>
        /// The delegate starts as an empty lambda, so invoking it never hits null, even after every
        /// HintBehaviour has unsubscribed.
        /// </summary>
        private static Action OnNeedHideHint = () => { };

        /// <summary>
        /// The hand starts at the container's local origin. PlayTapTutorialImpl then overwrites its
        /// world position, and the hand destroys itself when the animation ends.
        /// </summary>
        public static void PlayTapTutorial(Transform container, Vector3 targetPosition, float scale = 0.6f, Action onFinished = null)
        {
            Transform hand = CreateSimpleHand(container, Vector3.zero, true);
            hintHand = hand.gameObject.AddComponent<HintBehaviour>();
            PlayTapTutorialImpl(hand, targetPosition, scale, onFinished);
        }

        /// <summary>
        /// The HintBehaviour sits on a separate container holding both the hand and the dashed
        /// line, so Hide fades and destroys both together. This container is never stored in
        /// hintHand, so only HideHintIfPresent reaches it.
        /// </summary>
        public static void PlayDragTutorial(Transform container, Vector3 startPosition, Vector3 endPosition, float scale = 0.6f,
                                                   Action onFinished = null)
        {
            GameObject hintContainer = new GameObject("HintContainer");
            hintContainer.transform.SetParent(container);
            hintContainer.AddComponent<HintBehaviour>();

            Transform hand = CreateSimpleHand(hintContainer.transform, Vector3.zero, true);
            PlayDragTutorialImpl(hintContainer.transform, hand, startPosition, endPosition, scale, onFinished);
        }

        /// <summary>
        /// This ties an armature to its GameObject: when the object is destroyed, the armature is
        /// removed from the shared WorldClock.Clock.
        /// </summary>
        public class ArmatureBehaviour : MonoBehaviour
        {
            private Armature _armature;

            public void Init(Armature armature)
            {
                _armature = armature;
            }

            private void OnDestroy()
            {
                WorldClock.Clock.Remove(_armature);
            }
        }

        /// <summary>
        /// The local scale divides the wanted scale by the container's lossyScale on each axis, so
        /// the world scale ends up near scale. A zero axis falls back to the raw value to avoid
        /// dividing by zero. Example: lossyScale (2,2,1) and scale 0.6 give local (0.3, 0.3, 0.6).
        /// </summary>
        private static Armature PlayAnimation(
            string directory,
            string name,
            Transform container,
            Vector3 position,
            float scale = 1f,
            bool loopAnimation = false)
        {
            ProfilerUtils.Log("PlayAnimation");
            Armature armature = ViewUtil.CreateMeshedBoneAnimation(directory + name + "/", name);
            Transform trans = armature.Display.UnityTransform;
            trans.SetParent(container);
            trans.position = position;
            trans.localScale = new Vector3
            (container.lossyScale.x != 0 ? scale / container.lossyScale.x : scale,
                container.lossyScale.y != 0 ? scale / container.lossyScale.y : scale,
                container.lossyScale.z != 0 ? scale / container.lossyScale.z : scale);

            var armatureBehaviour = armature.Display.UnityTransform.gameObject.AddComponent<ArmatureBehaviour>();
            armatureBehaviour.Init(armature);

            // Looping means 9999 repeats, not endless play.
            armature.Animation.GotoAndPlay(
                BoneAnimations.MetaData.GetFor(name).BaseAnimationName,
                loopCount: loopAnimation ? 9999 : 1
                , group: "sameLayerAndGroup");

            // Only a non-looping armature destroys itself here. That destruction runs
            // ArmatureBehaviour.OnDestroy, which takes the armature off the clock.
            armature.Animation.OnComplete = () =>
            {
                if (!loopAnimation)
                {
                    GameObject.Destroy(armatureBehaviour.gameObject);
                }
            };

            return armature;
        }

        /// <summary>
        /// Hide stays subscribed to OnNeedHideHint from Awake until OnDestroy.
        /// </summary>
        public class HintBehaviour : MonoBehaviour
        {
            private void Awake()
            {
                OnNeedHideHint += Hide;
            }

            private void OnDestroy()
            {
                OnNeedHideHint -= Hide;
            }

            /// <summary>
            /// Hide kills the tweens that target this transform, stops this behaviour's coroutines
            /// (the dashed line in the drag case), and replaces any existing fader with a new one.
            /// It fades for 0.3s and destroys the object when the fade ends.
            /// </summary>
            public void Hide()
            {
              transform.DOKill();
              StopAllCoroutines();

            var alfaController = gameObject.GetComponent<MeshesFader>();
            if (alfaController != null)
            {
              Destroy(alfaController);
            }
            gameObject.AddComponent<MeshesFader>().FadeOut(0.3f);
            Destroy(gameObject, 0.3f);
            }
        }

        /// <summary>
        /// The hand starts at x = ViewWidthHalf and y = -1.2 × ViewHeightHalf. It moves to the
        /// target offset by (0.83, -0.83) × scaleFactor. Its scale is the absolute x scale times
        /// scaleFactor, and z scale becomes 0. Example: x scale 1 and factor 0.6 give 0.6, which
        /// the press grows to 0.72.
        /// </summary>
        private static void PlayTapTutorialImpl(Transform hand, Vector3 targetPosition, float scaleFactor, Action onFinished = null)
        {
            Vector3 handStartPosition = new Vector3(ViewValues.ViewWidthHalf, -ViewValues.ViewHeightHalf * 1.2f, targetPosition.z);
            hand.position = handStartPosition;

            float scale = Mathf.Abs(hand.localScale.x) * scaleFactor;
            hand.localScale = new Vector3(scale, scale);

            FancyMove(hand, targetPosition + new Vector3(.83f * scaleFactor, -.83f * scaleFactor), 1f).OnComplete(() =>
            {
                // The press grows the hand for 0.3s and holds it for 0.2s by tweening to the same
                // value. The Right animation then plays, the hand shrinks back over 0.3s and holds
                // for 0.2s, and it returns over 1s before being destroyed and calling onFinished.
                hand.DOScale(scale * 1.2f, 0.3f).OnComplete(() =>
                {
                    hand.DOScale(scale * 1.2f, 0.2f).OnComplete(() =>
                    {
                        // The animation is parented to hand.parent, not the hand, so it outlives
                        // the hand's destruction. It sits 0.1 further along z than the target.
                        PlayAnimation(BoneAnimations.SupportDirectory, BoneAnimations.Names.Right, hand.parent, targetPosition + Vector3.forward * 0.1f, scaleFactor);
                        hand.DOScale(scale * 1f, 0.3f).OnComplete(() =>
                        {
                            hand.DOScale(scale * 1f, 0.2f).OnComplete(() =>
                            {
                                FancyMove(hand.transform, handStartPosition, 1f).OnComplete(() =>
                                {
                                    GameObject.Destroy(hand.gameObject);
                                    if(onFinished != null)
                                        onFinished();
                                });
                            });
                        });
                    });
                });
            });
        }

        /// <summary>
        /// The timing matches the tap tutorial. At the press, the dashed-line coroutine starts.
        /// After the hold, the hand slides to the end point, and HideHintIfPresent then hides every
        /// live hint, not only this one.
        /// </summary>
        private static void PlayDragTutorialImpl(Transform hintContainer, Transform hand, Vector3 startPosition, Vector3 endPosition, float scaleFactor,
                                                 Action onFinished = null)
        {
            Vector3 handStartPosition = new Vector3(ViewValues.ViewWidthHalf, -ViewValues.ViewHeightHalf * 1.2f, startPosition.z);
            hand.position = handStartPosition;

            float scale = Mathf.Abs(hand.localScale.x) * scaleFactor;
            hand.localScale = new Vector3(scale, scale);

            FancyMove(hand, startPosition + new Vector3(.83f * scaleFactor, -.83f * scaleFactor), 1f).OnComplete(() =>
            {
                hand.DOScale(scale * 1.2f, 0.3f).OnComplete(() =>
                {
                    hand.DOScale(scale * 1.2f, 0.2f).OnComplete(() =>
                    {
                        // The coroutine runs on the container's HintBehaviour so that Hide's
                        // StopAllCoroutines ends it.
                        hintContainer.gameObject.GetComponent<HintBehaviour>().
                            StartCoroutine(DrawDashedLineCoroutine(hintContainer, hand, scaleFactor));
                        hand.DOScale(scale * 1f, 0.3f).OnComplete(() =>
                        {
                            hand.DOScale(scale * 1f, 0.2f).OnComplete(() =>
                            {
                                FancyMove(hand.transform, endPosition + new Vector3(.83f * scaleFactor, -.83f * scaleFactor), 1f).OnComplete(() =>
                                {
                                    SimpleTutorialUtil.HideHintIfPresent();
                                });
                            });
                        });
                    });
                });
            });
        }

        /// <summary>
        /// Each frame, the hand's distance from the last dash end is checked. Once it passes gap
        /// plus length, one dash is added, starting a gap past that end and pointing toward the
        /// hand. Example: scaleFactor 1 gives a gap of 0.5 and a length of 0.35, so a hand 1.0 away
        /// yields a dash spanning 0.5 to 0.85. At most one dash is added per frame. The mesh is
        /// rebuilt from every dash, with vertices relative to startPosition.
        /// </summary>
        private static IEnumerator DrawDashedLineCoroutine(Transform hintContainer, Transform hand, float scaleFactor)
        {
            float LinesThick = 0.25f * scaleFactor;
            float LinesLong = 0.35f * scaleFactor;
            float LinesGap = 0.5f * scaleFactor;
            Color DashLineColor = ColorUtil.FromHex("324d63", 102);

            Vector3 startPosition = hand.position + 0.1f * Vector3.forward;
            Mesh mesh = new Mesh();
            Transform line = ViewUtil.CreateSimpleMesh("Line", mesh).transform;
            line.SetParent(hintContainer);
            line.position = startPosition + new Vector3(-scaleFactor, scaleFactor);

            List<Vector3> startPoints = new List<Vector3>();
            List<Vector3> endPoints = new List<Vector3>();
            // The loop ends when the hand is destroyed, which Unity's null check reports, or when
            // the coroutine is stopped.
            while (hand != null)
            {
                var currentPosition = hand.position + 0.1f * Vector3.forward;
                // The first dash is measured from the start position.
                var previousEndPoint = endPoints.Count > 0 ? endPoints[endPoints.Count - 1] : startPosition;
                var tangent = currentPosition - previousEndPoint;
                if (tangent.magnitude > LinesGap + LinesLong)
                {
                    tangent.Normalize();
                    startPoints.Add(previousEndPoint + LinesGap * tangent);
                    endPoints.Add(previousEndPoint + (LinesGap + LinesLong) * tangent);

                    MeshUtil.MetaMesh metaMesh = new MeshUtil.MetaMesh();
                    mesh.Clear();
                    for (int i = 0; i < startPoints.Count; i++)
                    {
                        MeshUtil.AddLine(metaMesh, startPoints[i] - startPosition, endPoints[i] - startPosition, LinesThick, DashLineColor);
                    }
                    MeshUtil.ApplyFor(mesh, metaMesh);
                }

                yield return null;
            }
        }

        /// <summary>
        /// The hand makes a local round trip to endPos and back, each taking 2 × time. This repeats
        /// pointCount times, and then OnEnd runs. With pointCount 3, the method recurses with 2 and
        /// then 1. A count of 1 or less still makes one trip.
        /// </summary>
        public static void HandPointOnTarget(Transform transform, Vector3 startPos, Vector3 endPos, float time, int pointCount, Action OnEnd)
        {
            HandPointOnTargetImpl(transform, startPos, endPos, time, pointCount, OnEnd);
        }

        private static void HandPointOnTargetImpl(Transform transform, Vector3 startPos, Vector3 endPos, float time, int pointCount, Action OnEnd)
        {
            var _pointCount = pointCount;
            var tween = FancyMoveLocal(transform, endPos, time);
            tween.OnComplete(() =>
                             {
                                 tween = FancyMoveLocal(transform, startPos, time);
                                 tween.OnComplete(() =>
                                                  {
                                                      // The copied count is decremented inside the
                                                      // closure, and the next round gets the reduced
                                                      // value.
                                                      _pointCount -= 1;
                                                      if (_pointCount > 0)
                                                      {
                                                          HandPointOnTarget(transform, startPos, endPos, time, _pointCount, OnEnd);
                                                      }else if (OnEnd != null)
                                                      {
                                                          OnEnd();
                                                      }
                                                  });
                             });
        }

    
    }
}
