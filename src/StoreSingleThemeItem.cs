/*
 * Fills one store entry for an Area and keeps its buy button in step with purchase state. Init
 * stores the area and click callback, writes the localized area name into three title labels,
 * instantiates the area's cover prefab under the cover anchor, hooks the buy button and calls
 * Update once. Unity also calls Update every frame, since it is a MonoBehaviour message. Update
 * maps the area to a product id and shows either the unlocked look or the price-and-buy look. A
 * click only passes the area key to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Velterel.Model;
using ArabicSupport;
using Velterel.View.Components;
using Velterel.View.Utils;

public class StoreSingleThemeItem : MonoBehaviour
{
    [SerializeField] private Image _backgroundFrame;
    [SerializeField] private TMPro.TextMeshProUGUI _themeTitle;
    [SerializeField] private TMPro.TextMeshProUGUI _themeTitleShadow;
    [SerializeField] private Text _themeTitleHier;
    [SerializeField] private GameObject _coverAnchor;
    [SerializeField] private Text _themePrice;
    [SerializeField] private Button _buyButton;
    [SerializeField] private Text _buyButtonText;
    [SerializeField] private Text _buyButtonTextShadow;
    [SerializeField] private Image _buyButtonImage;

    private Area _areaKey;

    private Action<Area> _onButtonClickCallback;
    
    private readonly static Color BoughtButtonColor = ColorUtil.FromHex("fb168a");
    private readonly static Color UnBoughtButtonColor = ColorUtil.FromHex("12cf57");
    private readonly static Color BoughtFrameColor = ColorUtil.FromHex("84c955");
    private readonly static Color UnBoughtFrameColor = ColorUtil.FromHex("fec736");


    public void Init(Area areaKey, Action<Area> onButtonClickCallback)
    {
        _areaKey = areaKey;
        _onButtonClickCallback = onButtonClickCallback;
        _themeTitle.text = LocalizationModel.GetStringFor(areaKey.ToString());
        _themeTitleShadow.text = LocalizationModel.GetStringFor(areaKey.ToString());
        ArabicLabelsUtil.SetSimpleOrArab(_themeTitleHier, LocalizationModel.GetStringFor(areaKey.ToString()));
        // The prefab path is the Shop folder plus the area's enum name followed by ShopCover, so
        // each Area shown here needs a prefab under that exact name in Resources.
        GameObject pictureObject = Resources.Load<GameObject>(Velterel.Constants.UIPrefabPathes.Shop + "/" + areaKey + "ShopCover");
        pictureObject = Instantiate(pictureObject);
        // Passing false for worldPositionStays keeps the prefab's own local layout relative to the
        // anchor.
        pictureObject.transform.SetParent(_coverAnchor.transform ,false);
        // A listener is added on each Init call, so calling Init twice on one item makes each
        // click invoke the callback twice.
        _buyButton.onClick.AddListener(OnButtonClick);
        Update();
    }

    private void OnButtonClick()
    {
        ProfilerUtils.Log("OnButtonClick");
        // With a null callback a click does nothing beyond the log line.
        if (_onButtonClickCallback != null)
            _onButtonClickCallback(_areaKey);
    }

    public void Update()
    {
        string productId = PurchasesModel.AreaIdToPurchaseId(_areaKey.ToString());
        // Each branch sets the frame color, button color and both button labels, so a change in
        // purchase state in either direction leaves no stale look. The price label shows the store
        // price only while the area is not bought.
        bool bought = PurchasesModel.IsAreaByIdAvailable(productId);
        if (bought == true)
        {
            _backgroundFrame.color = BoughtFrameColor;
            _buyButtonImage.color = BoughtButtonColor;
            ArabicLabelsUtil.SetSimpleOrArab(_buyButtonText, LocalizationModel.GetStringFor("Go"));
            ArabicLabelsUtil.SetSimpleOrArab(_buyButtonTextShadow, LocalizationModel.GetStringFor("Go"));
            ArabicLabelsUtil.SetSimpleOrArab(_themePrice, LocalizationModel.GetStringFor("unlocked"));
        }
        else
        {
            _buyButtonImage.color = UnBoughtButtonColor;
            _themePrice.text = PurchasesModel.PurchaseProductPrice(productId);
            ArabicLabelsUtil.SetSimpleOrArab(_buyButtonText, LocalizationModel.GetStringFor("Buy"));
            ArabicLabelsUtil.SetSimpleOrArab(_buyButtonTextShadow, LocalizationModel.GetStringFor("Buy"));
            _backgroundFrame.color = UnBoughtFrameColor;
        }
    }

    private void Destroy()
    {
        _buyButton.onClick.RemoveListener(OnButtonClick);
        _onButtonClickCallback = null;
    }
}
