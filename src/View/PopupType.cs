namespace Velterel.View
{
    public enum PopupType
    {
        Tutorial,
        Store,
        RateUs,
        OfferNotification,
        CrossAppOffer,
        IntroOffline,
        NoInternetPopup,
        MinigameLockedPopup,
        PurchaseSuccessPopup,
        AreaLockedPopup,
        AreaLockClickHandlerPopup,
        CollectiblesHelp,
        ConfirmPopup,
        WarningPopup
    }
}
