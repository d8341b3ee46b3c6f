/*
 * Lists the current users as removable cards followed by an add-user tile, and lets the player
 * continue. ShowWith wires the add tile to OnAddClicked, rebuilds every card, then pads the row
 * and scrolls to its right end so the add tile sits centred. A removal goes through a confirmation
 * popup and a scale-down animation. Only after both does it drop the card and user from their
 * lists and raise OnUserRemoved. The users list is the caller's own list object, so removals made
 * here also change it for the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Popups;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.ChooseUser
{
    public class UsersSubview : FadingSubview
    {
        [SerializeField] private Transform _transformContainer;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private AddUser _addUser;
        [SerializeField] private LayoutElement _layoutElementSpaceLeft;
        [SerializeField] private LayoutElement _layoutElementSpaceRight;
        [SerializeField] private HorizontalLayoutGroup _horizontalLayoutGroup;

        private List<User> _users;
        private List<UserItem> _userItems = new List<UserItem>();

        public Action OnAddClicked = () => { };
        public Action OnContinueClicked = () => { };
        public Action OnUserRemoved = () => { };

        public void OnContinueClick()
        {
            OnContinueClicked();
        }
        
        public void ShowWith(List<User> users, UserItem userItemPrefab)
        {
            _users = users;
            // This copies the delegate OnAddClicked holds right now, so OnAddClicked must be set
            // before ShowWith. A later assignment won't reach the add tile.
            _addUser.OnAddClicked = OnAddClicked;

            RemoveItems();
            CreateItems(userItemPrefab);

            StartCoroutine(CenterOnAddUserCoroutine());
        }

        private void RemoveItems()
        {
            foreach (var userItem in _userItems)
            {
                Destroy(userItem.gameObject);
            }
            
            _userItems.Clear();
        }

        private void CreateItems(UserItem userItemPrefab)
        {
            for (var i = 0; i < _users.Count; i++)
            {
                var user = _users[i];
                
                var userItem = userItemPrefab.Instantinate(_transformContainer);
                userItem.Init(user, true, true);
                userItem.OnWantRemove = WantRemoveHandler;

                _userItems.Add(userItem);
            }
            
            // The row ends up ordered as cards, then the add tile, then the right spacer last.
            _addUser.transform.SetAsLastSibling();
            _layoutElementSpaceRight.transform.SetAsLastSibling();
        }

        private void WantRemoveHandler(UserItem userItem)
        {
            var title = LocalizationModel.GetStringFor("If a user is deleted, their statistics will be lost");
            var ok = LocalizationModel.GetStringFor("Delete");
            var popupData = new ConfirmPopup.InputInfo(title, ok); 
            
            PopupSystem.Instance.Show(PopupType.ConfirmPopup, popupData, data =>
            {
                var confirm = (bool) data;
                
                // Only a confirmed answer removes anything. Declining leaves the card and the user
                // in place.
                if (confirm)
                {
                    // The card is deactivated first so it can't be used again while it shrinks.
                    userItem.Deactivate();

                    TweensUtil.DoScaleDown(userItem.transform, () =>
                    {
                        // Removal waits for the animation's completion callback, so both lists
                        // still hold the user during the tween.
                        _userItems.Remove(userItem);
                        _users.Remove(userItem.User);
                        Destroy(userItem.gameObject);
                        OnUserRemoved();
                    });
                }
            }, true, true);
        }

        private IEnumerator CenterOnAddUserCoroutine()
        {
            yield return new WaitForEndOfFrame();
         
            // The padding is sized from the add tile so that it can be centred. For example,
            // viewport 1000, tile 200 and spacing 20 give 380 on each side.
            var itemHalfWidth = _addUser.transform.rect().rect.width / 2;

            _layoutElementSpaceLeft.minWidth = _scrollRect.viewport.rect.width / 2 - itemHalfWidth - _horizontalLayoutGroup.spacing;
            _layoutElementSpaceRight.minWidth = _layoutElementSpaceLeft.minWidth;
            
            yield return new WaitForEndOfFrame();
            // Position 1 scrolls to the right end, where the add tile and the right spacer sit.
            _scrollRect.horizontalNormalizedPosition = 1;
        }
    }
}
