/*
 * Shows one user as a tappable item with a name, base color and animal face, and reports taps
 * through three callback fields. In remove mode only OnRemove acts, raising OnWantRemove after a
 * bump. Otherwise OnItem raises OnWillSelected at once and OnSelected when its bump ends.
 * _isBumpNow rejects taps while a bump runs, and Deactivate rejects them for the rest of the
 * item's life.
 */
using System;
using DG.Tweening;
using Velterel.Constants;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Velterel.View.Components
{
    public class UserItem : MonoBehaviour
    {
        [SerializeField] private TMPro.TextMeshProUGUI _textName;

        [SerializeField] private Text _textNameHierogly;
        [SerializeField] private Image _imageBase;
        [SerializeField] private Image _imageAnimalIcon;
        [SerializeField] private Button _removeButton;

        private bool _canRemove;
        private bool _isBumpNow;

        /// <summary>
        /// Each callback defaults to an empty lambda, so it can be invoked when nothing has
        /// subscribed.
        /// </summary>
        public System.Action<UserItem> OnWillSelected = item => { };
        public System.Action<UserItem> OnSelected = item => { };
        public System.Action<UserItem> OnWantRemove = item => { };

        private bool _actived = true;

        public User User
        {
            get;
            private set;

        }

        public void OnRemove()
        {
            if (_canRemove && !_isBumpNow && _actived)
            {
                _isBumpNow = true;

                // The flag is cleared and OnWantRemove raised only when the bump's completion
                // delegate runs.
                TweensUtil.DoBump(transform, delegate()
                {
                    _isBumpNow = false;
                    OnWantRemove(this);
                });

                SoundService.PlaySound("sfx_ui_boing");
                AnalyticsService.Log("DeletePlayer", string.Empty, string.Empty);
            }
        }

        public void OnItem()
        {
            // Taps are ignored in remove mode, so one item is never both removed and selected.
            if (!_canRemove && !_isBumpNow && _actived)
            {
                OnWillSelected(this);

                _isBumpNow = true;

                TweensUtil.DoBump(transform, delegate()
                {
                    _isBumpNow = false;
                    OnSelected(this);
                });

                SoundService.PlaySound("sfx_ui_boing");
            }
        }

        /// <summary>
        /// Stores the user and then fills the visuals from its fields.
        /// </summary>
        public void Init(User user, bool canRemove, bool showPlayIcon = false)
        {
            User = user;
            Init(user.Name, user.GetColors(), user.AnimalIconIndex, canRemove, showPlayIcon);
        }

        public void Init(string name, Color[] colors, int animalIconIndex,  bool canRemove, bool showPlayIcon = false)
        {
            _canRemove = canRemove;

            // An exact match with "Player" is replaced by the localized "Player:" text with every
            // colon removed.
            if (name.Equals("Player"))
            {
                name = LocalizationModel.GetStringFor("Player:").Replace(":", string.Empty);
            }
            _textName.text = name;
            ArabicLabelsUtil.SetSimpleOrArab(_textNameHierogly, name);
            // Only the first color is used; the array needs at least one entry.
            _imageBase.color = colors[0];
            InitAnimalIcon(animalIconIndex);

            UpdateVisualState(showPlayIcon);
        }

        public void Deactivate()
        {
            _actived = false;
        }

        public void StopBump()
        {
            gameObject.transform.DOKill();
        }

        /// <summary>
        /// Hides the remove button when removal is off; nothing here shows it again.
        /// </summary>
        private void UpdateVisualState(bool showPlayIcon)
        {
            if (!_canRemove)
            {
                _removeButton.gameObject.SetActive(false);
            }
        }

        private void InitAnimalIcon(int animalIndex)
        {
            string animalIconName = GetAnimalIconName(animalIndex);

            Sprite animalIcon = Resources.Load<Sprite>("Images/Animals/Faces/" + animalIconName);
            _imageAnimalIcon.sprite = animalIcon;
        }

        /// <summary>
        /// Indexes 0 to 15 each map to an animal name; any other value, such as 16 or -1, falls
        /// back to the lion face.
        /// </summary>
        private string GetAnimalIconName(int index)
        {
            switch (index)
            {
                case 0:
                    return BoneAnimations.Names.InsectsBee;
                case 1:
                    return BoneAnimations.Names.IcePenguin;
                case 2:
                    return BoneAnimations.Names.FarmSheep;
                case 3:
                    return BoneAnimations.Names.BirdsToucan;
                case 4:
                    return BoneAnimations.Names.JungleLion;
                case 5:
                    return BoneAnimations.Names.FarmCow;
                case 6:
                    return BoneAnimations.Names.HomeParrot;
                case 7:
                    return BoneAnimations.Names.IcePolarBear;
                case 8:
                    return BoneAnimations.Names.HomeFrog;
                case 9:
                    return BoneAnimations.Names.ForestPanda;
                case 10:
                    return BoneAnimations.Names.JungleMonkey;
                case 11:
                    return BoneAnimations.Names.SeaBlowFish;
                case 12:
                    return BoneAnimations.Names.ForestFox;
                case 13:
                    return BoneAnimations.Names.HomeCat;
                case 14:
                    return BoneAnimations.Names.InsectsAnt;
                case 15:
                    return BoneAnimations.Names.SeaCrab;

            }
            return BoneAnimations.Names.JungleLion;
        }
    }
}
