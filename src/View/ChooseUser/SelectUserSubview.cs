/*
 * Shows one card per user in a horizontal scroll list and reports which user the player picks.
 * ShowWith destroys any earlier cards and builds new ones. Cards whose user has a positive
 * IsSelected flag get true as Init's third argument, or every card does when none is flagged. A
 * coroutine then pads both ends of the row so a card can sit centred, and scrolls to the flagged
 * user. Picking takes two steps: a card's will-select event records its user and deactivates the
 * others, then its selected event hands the recorded user to OnUserSelected and logs analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.Components;
using Velterel.View.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View.ChooseUser
{
    public class SelectUserSubview : FadingSubview
    {
        [SerializeField] private Transform _transformContainer;
        [SerializeField] private BumpButton _buttonManageChilds;
        [SerializeField] private ScrollRect _scrollRect;
        [SerializeField] private Transform _transformSpaceRight;
        [SerializeField] private LayoutElement _layoutElementSpaceLeft;
        [SerializeField] private LayoutElement _layoutElementSpaceRight;
        [SerializeField] private HorizontalLayoutGroup _horizontalLayoutGroup;

        private List<User> _users;
        private UserItem _userItemPrefab;
        private List<UserItem> _userItems = new List<UserItem>();
        /// <summary>
        /// Holds the user from the latest will-select event. ItemSelectedHandler reports this user
        /// rather than the card that raised selection.
        /// </summary>
        private User _userWillSelected;

        public Action<User> OnUserSelected = (User user) => { };
        public Action OnManageChildsClicked = () => { };

        public void OnManageChildsClick()
        {
            OnManageChildsClicked();
        }

        public void ShowWith(List<User> users, UserItem userItemPrefab, bool firstLaunch)
        {
            _buttonManageChilds.gameObject.SetActive(false);
            
            _users = users;
            _userItemPrefab = userItemPrefab;

            RemoveItems();
            CreateItems();

            StartCoroutine(CenterOnSelectedItemCoroutine());
        }

        private void RemoveItems()
        {
            foreach (var userItem in _userItems)
            {
                Destroy(userItem.gameObject);
            }
            
            _userItems.Clear();
        }
     
        private void CreateItems()
        {
            // Scans for any flagged user first, because the answer decides Init's third argument
            // for every card built below.
            var noSelected = true;
            foreach (var user in _users)
            {
                if (user.IsSelected > 0)
                {
                    noSelected = false;
                    break;
                }
            }
            
            for (var i = 0; i < _users.Count; i++)
            {
                var user = _users[i];
                
                var userItem = _userItemPrefab.Instantinate(_transformContainer);
                
                userItem.Init(user, false, user.IsSelected > 0 || noSelected);
                userItem.OnSelected = ItemSelectedHandler;
                userItem.OnWillSelected = ItemWillSelectedHandler;

                _userItems.Add(userItem);
            }
            
            // Keeps the right spacer after the cards just added, so the padding stays at the end
            // of the row.
            _transformSpaceRight.SetAsLastSibling();
        }
        
        private void ItemWillSelectedHandler(UserItem userItem)
        {
            _userWillSelected = userItem.User;

            // Every other card is deactivated and stops bumping, which leaves only the chosen card
            // active.
            _userItems.ForEach(item =>
            {
                if (item != userItem)
                {
                    item.Deactivate();
                    item.StopBump();
                }
            });
        }
        
        private void ItemSelectedHandler(UserItem userItem)
        {
            OnUserSelected(_userWillSelected);

            AnalyticsService.Log("SelectPlayer", userItem.User.Name, string.Empty);
        }

        private IEnumerator CenterOnSelectedItemCoroutine()
        {
            // Waiting for the frame end lets layout size the viewport and cards before their
            // widths are read.
            yield return new WaitForEndOfFrame();
            
            var viewportWidth = _scrollRect.viewport.rect.width;
            // Every card is taken to be as wide as the first one.
            var itemHalfWidth = _userItems[0].transform.rect().rect.width / 2;

            // Each spacer gets half the viewport minus half a card and one spacing, so the first
            // or last card can reach the centre. For example, viewport 1000, card 200 and spacing
            // 20 give 500 - 100 - 20 = 380.
            _layoutElementSpaceLeft.minWidth = _scrollRect.viewport.rect.width / 2 - itemHalfWidth - _horizontalLayoutGroup.spacing;
            _layoutElementSpaceRight.minWidth = _scrollRect.viewport.rect.width / 2 - itemHalfWidth - _horizontalLayoutGroup.spacing;

            // A second frame end lets the layout rebuild with the new spacer widths before the
            // content width is read.
            yield return new WaitForEndOfFrame();

            var userItem = _userItems.Find(item => item.User.IsSelected > 0);
            
            if (userItem != null)
            {            
                var itemTransform = userItem.transform.rect();
                var contentWidth = _scrollRect.content.rect.width;
                // The mean of the two edge offsets gives the card's horizontal centre.
                var itemX = (itemTransform.offsetMin.x + itemTransform.offsetMax.x) / 2;
                // Normalized position 0 is the content's left end and 1 its right end. Subtracting
                // half the viewport and dividing by the scrollable range centres the card. For
                // example, centre 1200, viewport 1000 and content 3000 give (1200 - 500) / 2000 =
                // 0.35.
                _scrollRect.horizontalNormalizedPosition = (itemX - viewportWidth / 2) / (contentWidth - viewportWidth);
            }
        }
    }
}
