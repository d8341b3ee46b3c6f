/*
 * Runs the choose-user screen by switching among stand-by, add-child, user-list and user-selection
 * subviews. StartWith must run before Start, because Init reads the users, type and first-launch
 * flag that StartWith stores. Init then picks the opening subview from the user count and the
 * type. The subviews report only through delegate fields that AddEventListeners assigns. This
 * class performs every transition itself: it fades one subview out and another in, updates the
 * shared users list, and dispatches UsersChanged, Skiped or Choosed. The loading background is
 * stopped whenever the screen leaves stand-by and resumed when add child is cancelled back to it.
 */
using System;
using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Controller;
using static Velterel.Controller.ScreensEventPayloads;
using Velterel.Model;
using Velterel.Service;
using Velterel.View.ChooseUser;
using Velterel.View.Components;
using Velterel.View.Popups;
using UnityEngine;
using UnityEngine.UI;

namespace Velterel.View
{
    public class ChooseUserView : FadingEventViewWithLoader, IClosable
    {
        /// <summary>
        /// Opening mode. Init and the back button treat the FromOptions values differently from
        /// Default.
        /// </summary>
        public enum Type
        {
            Default,
            FromOptionsSelect,
            FromOptionsManage,
        }

        [SerializeField] private StandBySubview _standBySubview;
        [SerializeField] private AddKidSubview _addKidSubview;
        [SerializeField] private UsersSubview _usersSubview;
        [SerializeField] private SelectUserSubview _selectUserSubview;
        [SerializeField] private TMPro.TextMeshProUGUI _textTitle;
        [SerializeField] private TMPro.TextMeshProUGUI _textTitleShadow;
        [SerializeField] private Text _textTitleHier;

        private List<User> _users;
        private UserItem _userItemPrefab;
        
        private Type _type;
        private bool _firstLaunch;
        /// <summary>
        /// True when add child was opened from stand-by. Cancelling then returns there and resumes
        /// the loader, rather than going back to the user list.
        /// </summary>
        private bool _addKidFromStandBy;

        bool IClosable.Close()
        {
            // Returns true without doing any closing work.
            return true;
        }

        public override void StartWith(object parameters)
        {
            PopupSystem.Instance.OnNewViewOpened(this, true);

            // The cast needs parameters to be an OpenChooseUser: any other type throws
            // InvalidCastException, and null throws NullReferenceException when Type is read.
            _type = ((OpenChooseUser) parameters).Type;
            _users = ((OpenChooseUser) parameters).Users;
            _firstLaunch = ((OpenChooseUser) parameters).FirstLaunch;
        }            

        public override void HandleAndroidBackButtonPressed()
        {
            if (IsInteractable)
            {
                // Back cancels add child when it is visible and interactable. Otherwise only
                // options-opened screens respond, and only on the user list with no popup open and
                // fewer than two users, where back acts like Continue. With one user, back moves
                // from the list to selection; with two, it does nothing.
                if (_addKidSubview.gameObject.activeSelf && _addKidSubview.GetComponent<CanvasGroup>().interactable)
                {
                    _addKidSubview.OnCancelClick();
                }
                else if (_type == Type.FromOptionsManage || _type == Type.FromOptionsSelect)
                {
                    if (_usersSubview.gameObject.activeSelf && _usersSubview.GetComponent<CanvasGroup>().interactable && !PopupSystem.Instance.IsAnyPopupNow() &&
                        _users.Count < 2)
                    {
                        UsersContinueClickedHandler();
                    }
                }
            }
        }

        protected override void SetLoadingParams()
        {
            _loadingParams.backgorundColor = Colors.ChooseUserBackgorundColor;
            _loadingParams.loaderColor = Colors.ChooseUserLoaderColor;
            _loadingParams.duration = Config.ChooseUserDuration;
            _loadingParams.delay = Config.ChooseUserDelay;
            _loadingParams.finishOnTap = false;
        }

        protected override void LoadingFinishedHandler()
        {
            // When loading finishes without a choice, stand-by's skip is pressed automatically,
            // which logs the no-action event.
            _standBySubview.PressSkip();
        }

        protected override void Start()
        {
            base.Start();
            
            Init();
        }

        private void Init()
        {
            _userItemPrefab = Resources.Load<UserItem>(UIPrefabPathes.Premenu.UserItem);
            AddEventListeners();
            
            // With no users, stand-by stays up with its loader, under the add-child title.
            if (_users.Count == 0)
            {
                _standBySubview.gameObject.SetActive(true);
                SwitchTitleToAddChild();
            }
            else if (_users.Count == 1 && _users[0].IsDefault > 0 && _type == Type.Default)
            {
                StopLoadingBackgroundIfExist();
                
                _standBySubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
                _usersSubview.gameObject.SetActive(true);
                _usersSubview.FadeIn(Config.FadingDuration, 0);
                _usersSubview.ShowWith(_users, _userItemPrefab);
                SwitchTitleToAddChild();
            }
            else
            {
                // Manage mode opens the list. So does a single user, when it is non-default in
                // Default mode or in any other mode. Two or more users outside manage mode open
                // selection.
                if (_type == Type.FromOptionsManage || _users.Count == 1)
                {
                    StopLoadingBackgroundIfExist();
                    
                    _standBySubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
                    _usersSubview.gameObject.SetActive(true);
                    _usersSubview.FadeIn(Config.FadingDuration, 0);
                    _usersSubview.ShowWith(_users, _userItemPrefab);
                    SwitchTitleToAddChild();
                }
                else
                {
                    StopLoadingBackgroundIfExist();
                    
                    _standBySubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
                    _selectUserSubview.gameObject.SetActive(true);
                    _selectUserSubview.FadeIn(Config.FadingDuration, 0);
                    _selectUserSubview.ShowWith(_users, _userItemPrefab, _firstLaunch);
                    SwitchTitleToWhoPlaying();
                }
            }
        }

        private void AddEventListeners()
        {
            // Each assignment replaces the subview's no-op delegate, so this class receives all of
            // these events.
            _standBySubview.OnAddKidClicked = StandByAddKidClickedHandler;
            _standBySubview.OnSkipClicked = StandBySkipClickedHandler;
            
            _addKidSubview.OnCanceled = AddKidCanceledHandler;
            _addKidSubview.OnAccepted = AddKidAcceptedHandler;
            
            _usersSubview.OnAddClicked = UsersAddClickedHandler;
            _usersSubview.OnUserRemoved = UsersUserRemovedHandler;
            _usersSubview.OnContinueClicked = UsersContinueClickedHandler;
            
            _selectUserSubview.OnUserSelected = SelectUserUserSelectedHandler;
            _selectUserSubview.OnManageChildsClicked = ManageChildsClickedHandler;
        }

        private void StandByAddKidClickedHandler()
        {
            StopLoadingBackgroundIfExist();
            
            _standBySubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
            _addKidSubview.Reset();
            _addKidSubview.gameObject.SetActive(true);
            _addKidSubview.FadeIn(Config.FadingDuration, 0);
            
            _addKidFromStandBy = true;
        }

        private void StandBySkipClickedHandler()
        {
            StopLoadingBackgroundIfExist();
            PopupSystem.Instance.RemovePopup(this);
            dispatcher.Dispatch(ChooseUserEvent.Skiped);
        }

        private void AddKidCanceledHandler()
        {
            _addKidSubview.FadeOutAndDeactivate(Config.FadingDuration, 0);

            // The return target depends on _addKidFromStandBy. The cast to FadingSubview gives
            // both branches of the conditional one type.
            var activateSubview = _addKidFromStandBy ? (FadingSubview) _standBySubview : _usersSubview;
            activateSubview.gameObject.SetActive(true);
            activateSubview.FadeIn(Config.FadingDuration, 0);

            if (activateSubview == _standBySubview)
            {
                // Only a return to stand-by restarts the loader, which was stopped when add child
                // opened.
                ResumeLoader();
            }
        }

        private void AddKidAcceptedHandler(string name, int age)
        {
            // The new user takes its colour index from UsersModel. UsersChanged is dispatched
            // before the list is rebuilt with the added user.
            var user = new User(name, age, UsersModel.GetFreeColorIndex(), 0);
            
            // Adds to the same list object the subviews hold, so the user list shows the new child
            // when ShowWith rebuilds it.
            _users.Add(user);
            
            dispatcher.Dispatch(ChooseUserEvent.UsersChanged);
            
            _addKidSubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
            _usersSubview.gameObject.SetActive(true);
            _usersSubview.FadeIn(Config.FadingDuration, 0);
            _usersSubview.ShowWith(_users, _userItemPrefab);
        }

        private void UsersAddClickedHandler()
        {
            _usersSubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
            _addKidSubview.Reset();
            _addKidSubview.gameObject.SetActive(true);
            _addKidSubview.FadeIn(Config.FadingDuration, 0);
            
            _addKidFromStandBy = false;
        }
        
        private void UsersUserRemovedHandler()
        {
            dispatcher.Dispatch(ChooseUserEvent.UsersChanged);
        }
        
        private void UsersContinueClickedHandler()
        {
            _usersSubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
            
            // If every user was removed, a default user is created so that selection has at least
            // one card to build and centre on.
            if (_users.Count == 0)
            {
                var user = User.CreateDefaultUser();
                _users.Add(user);
                dispatcher.Dispatch(ChooseUserEvent.UsersChanged);
            }
            
            _selectUserSubview.gameObject.SetActive(true);
            _selectUserSubview.FadeIn(Config.FadingDuration, 0);
            _selectUserSubview.ShowWith(_users, _userItemPrefab, _firstLaunch);
            
            SwitchTitleToWhoPlaying();
        }
        
        private void SelectUserUserSelectedHandler(User user)
        {
            // Both exits, this one and skip, remove the view from PopupSystem before dispatching,
            // pairing with the OnNewViewOpened call in StartWith.
            PopupSystem.Instance.RemovePopup(this);
            
            dispatcher.Dispatch(ChooseUserEvent.Choosed, user);
        }
        
        private void ManageChildsClickedHandler()
        {
            _selectUserSubview.FadeOutAndDeactivate(Config.FadingDuration, 0);
            _usersSubview.gameObject.SetActive(true);
            _usersSubview.FadeIn(Config.FadingDuration, 0);
            _usersSubview.ShowWith(_users, _userItemPrefab);
            
            SwitchTitleToAddChild();
        }

        private void StopLoadingBackgroundIfExist()
        {
            // Does nothing when no loading background exists, so transitions away from stand-by
            // can call it unconditionally.
            if (_loadingBackground != null)
            {
                _loadingBackground.Reset();
                _loadingBackground.Stop();
            }
        }

        private void SwitchTitleToAddChild()
        {
            // The same upper-cased localized string goes to the title and its shadow, and, through
            // ArabicLabelsUtil, to the UI Text label.
            _textTitle.text = LocalizationModel.GetStringFor("Add Child").ToUpper();
            _textTitleShadow.text = LocalizationModel.GetStringFor("Add Child").ToUpper();
            ArabicLabelsUtil.SetSimpleOrArab(_textTitleHier, LocalizationModel.GetStringFor("Add Child").ToUpper());
        }

        private void SwitchTitleToWhoPlaying()
        {
            _textTitle.text = LocalizationModel.GetStringFor("Who is playing?").ToUpper();
            _textTitleShadow.text = LocalizationModel.GetStringFor("Who is playing?").ToUpper();
            ArabicLabelsUtil.SetSimpleOrArab(_textTitleHier, LocalizationModel.GetStringFor("Who is playing?").ToUpper());
        }
    }
}
