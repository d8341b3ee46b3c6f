using System.Collections.Generic;
using Velterel.Constants;
using Velterel.Model;
using Velterel.View.Utils;
using UnityEngine;

namespace Velterel.View.Popups
{
	public class StoreView : PurchasePopupView
	{
		private const int AreasCount = 8;

		[SerializeField] private Transform _itemsContainer;

		private List<StoreSingleThemeItem> _items = new List<StoreSingleThemeItem>();

		public override void StartWith(object extraData)
		{
			base.StartWith(extraData);
			_purchaseID = PurchasesModel.ALL_ANIMALS_PACK;

			for (int i = 0; i < AreasCount; i++)
			{
				StoreSingleThemeItem item = ViewUtil.Instantinate<StoreSingleThemeItem>(UIPrefabPathes.Popups.StoreSingleThemeItem, _itemsContainer);
				item.Init((Area)i, ThemeItemClickedHandler);
				_items.Add(item);
			}
		}

		public void OnPackBought(string boughtPackID)
		{
			_items.ForEach(item => item.Update());
			Finish(true);
		}

		public override void OnCloseClick()
		{
			Finish(false);
		}

		protected override void SetEventNames()
		{
			_analyticsOKEventName = "StoreSelectedOK";
			_analyticsCancelEventName = "StoreSelectedClose";
		}

		private void ThemeItemClickedHandler(Area area)
		{
			if (Config.IsAreaLocked(area))
			{
				OnBuy();
			}
			else
			{
				Finish(true);
			}
		}

		private void Finish(bool result)
		{
			PopupSystem.Instance.RemovePopup(this);
			if (_onFinish != null)
			{
				_onFinish(_popupType, result);
			}
		}
	}
}
