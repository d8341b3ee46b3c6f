/*
 * Shows one collectible letter as a bone-animated mesh with a collider and a star marker, and
 * reflects its collected state from PurchasesModel. Init builds the armature, sizes the collider
 * and the stored width and height, places the star to the right, then picks the resting frame. A
 * click plays the letter's animation and, for collected letters, hides the star and records that
 * the animation was seen.
 */
using Biz.cylaVik.DragonBones_v_ColoredMeshes;
using Velterel.Constants;
using Velterel.Model;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View
{
    public class CollectionLetter : MonoBehaviour
    {
        public Armature letterArmature;
        public string mainLetter;
        public float letterWidth;
        public float letterHeight;
        public BoxCollider letterCollider;

        private GameObject starImage;

        public void Init(string letter)
        {
            mainLetter = letter;
            letterArmature = ViewUtil.CreateMeshedBoneAnimation(BoneAnimations.CollectiblesDirectory + letter + "/", letter);
            letterArmature.Display.UnityTransform.SetParent(transform);

            // The collider takes the armature's local bounds as loaded, not the disabled-size
            // values computed next.
            letterCollider = gameObject.AddComponent<BoxCollider>();
            letterCollider.center = letterArmature.GetLocalBounds().center;
            letterCollider.size = letterArmature.GetLocalBounds().size;

            UpdateSizeData();

            starImage = ViewUtil.CreateSimpleMesh("star", "Textures/Collectibles/star", transform);
            // The star is placed at x = letterWidth, so UpdateSizeData must run first.
            starImage.transform.localPosition = new Vector3(letterWidth, 0, 0);
            UpdateVisualLetterActivity();
        }

        private void UpdateVisualLetterActivity()
        {
            // Collected letters rest on the first frame of "anim" and keep their star until their
            // animation has been played once. Uncollected ones rest on the "disable" frame with no
            // star.
            if (PurchasesModel.IsCollected(mainLetter))
            {                  
                letterArmature.GoFirstFrame("anim");
                if (PurchasesModel.IsCollectedAnimated(mainLetter))
                {
                    starImage.SetActive(false);
                }
                else
                {
                    starImage.SetActive(true);
                }
            }
            else
            {
                starImage.SetActive(false);
                letterArmature.GoFirstFrame("disable");          
            }
        }

        private void UpdateSizeData()
        {
            // For these letters while uncollected, the size comes from the disabled child mesh
            // rather than the armature bounds, with fixed width additions for L and F.
            if (!PurchasesModel.IsCollected(mainLetter) && (mainLetter == "E" || mainLetter == "F" || mainLetter == "K" || 
                mainLetter == "L" || mainLetter == "M" || mainLetter == "S" || mainLetter == "T" || mainLetter == "X" || mainLetter == "Y"))
            {
                Vector2 disabledSize = GetDisabledSize();
                letterWidth = disabledSize.x;
                letterHeight = disabledSize.y;

                if (mainLetter == "L") letterWidth += 0.5f;
                if (mainLetter == "F") letterWidth += 0.1f;
            }
            else
            {
                letterWidth = letterArmature.GetLocalBounds().size.x;
                letterHeight = letterArmature.GetLocalBounds().size.y;
            }
        }

        private Vector2 GetDisabledSize()
        {
            Vector2 res = Vector2.zero;

            // Searches this object's children, which include the armature parented in Init. If
            // several names contain "_disable", the last one found wins, and zero is returned when
            // none match. Sizes are mesh bounds, without the transforms' scale.
            MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
            foreach (var f in filters)
            {
                if (f.gameObject.name.Contains("_disable"))
                {
                    res = new Vector2(f.mesh.bounds.size.x, f.mesh.bounds.size.y);
                }
            }

            return res;
        }

        private void PlayAnimation()
        {
            if (PurchasesModel.IsCollected(mainLetter))
            {
                starImage.SetActive(false);
                PurchasesModel.MarkCollectedAsAnimated(mainLetter);
            }
            letterArmature.Animation.GotoAndPlay("anim", -1, -1, float.NaN, 0, null, "sameLayerAndGroup", true);
        }

        private void PlaySound()
        {
        }

        public void OnActiveLetterClicked()
        {
            PlayAnimation();
            PlaySound();
        }
    }
}
