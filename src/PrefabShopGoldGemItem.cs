/*
 * Fills one row of the gold and gem shop from a DataShopItem, whose type picks the mode. Type 1
 * buys gold with gems through a confirm popup that calls buyGold. Type 2 starts an in-app purchase
 * by inapp_id. EventBonusSetting can then add a timed bonus to the title and show extra bonus
 * icons. It reads mItem, so setData must run first.
 */
using UnityEngine;

public class PrefabShopGoldGemItem : MonoBehaviour
{
	public UISprite mSpriteIcon;

	public UISprite mSpriteCurrencyIcon;

	public GameObject mBonus;

	public UILabel mLabelTitle;

	public UILabel mLabelSubTitle;

	public UILabel mLabelBonus;

	public UILabel mLabelPrice;

	private DataShopItem mItem;

	private const int BUY_GOLD = 1;

	private const int BUY_GEM = 2;

	public GameObject mBonusCan;

	public UILabel Label_CanClass;

	public UISprite sp_can;

	public GameObject sp_point;

	public GameObject sp_plus;

	public GameObject mEventBox;

	public UILabel mLabel_EventPercent;

	public void setData(DataShopItem item)
	{
		this.mItem = item;
		// A type other than 1 or 2 sets no currency icon or title and leaves those labels as they
		// were.
		if (this.mItem.type == BUY_GOLD)
		{
			this.mSpriteCurrencyIcon.spriteName = "iteam_p0_f_3";
			this.mLabelTitle.text = string.Format("[401919]{0}[-]", this.mItem.title);
			this.mLabelSubTitle.text = this.mItem.sub_title;
		}
		else if (this.mItem.type == BUY_GEM)
		{
			this.mSpriteCurrencyIcon.spriteName = "image_p17_won_" + SceneBase.LANGUAGE_TYPE;
			this.mLabelTitle.text = string.Format("[401919]{0}[-]", this.mItem.title);
			// For gems, sub_title is parsed as an integer and formatted into STRING_INAPP2. An
			// empty sub_title leaves the label unchanged; non-numeric text throws FormatException.
			if (this.mItem.sub_title.Length > 0)
			{
				this.mLabelSubTitle.text = " + " + string.Format(Localization.Get("STRING_INAPP2", true), int.Parse(this.mItem.sub_title));
			}
		}
		this.mSpriteCurrencyIcon.MakePixelPerfect();
		// Only a positive bonus_percent shows the bonus badge and sub-title. Otherwise the event
		// box is hidden as well, and EventBonusSetting will not open it again because it checks
		// the badge.
		if (this.mItem.bonus_percent > 0)
		{
			this.mBonus.SetActive(true);
			this.mLabelSubTitle.gameObject.SetActive(true);
			this.mLabelBonus.text = this.mItem.bonus_percent.ToString();
		}
		else
		{
			this.mBonus.SetActive(false);
			this.mEventBox.SetActive(false);
			this.mLabelSubTitle.gameObject.SetActive(false);
		}
		this.mSpriteIcon.spriteName = this.mItem.icon;
		this.mLabelPrice.text = this.mItem.price.ToString();
	}

	private void buyGold()
	{
		// Runs only from the confirm popup; onBuy checked the gem balance before the popup opened.
		// Gold is added first, then the price is taken in gems.
		Singleton<UserInfoManager>.Instance.addGold(this.mItem.value);
		Singleton<UserInfoManager>.Instance.minusGem((int)this.mItem.price);
		// {0:n0} adds group separators, so a value of 15000 shows as "15,000" in a culture that
		// uses commas.
		string text = string.Format(Localization.Get("GOLD_SHOP_MENT", true), string.Format("{0:n0}", this.mItem.value));
		Debug.Log("ment:" + text);
		SceneBase.Instance.showToast(text);
		Singleton<AudioManager>.Instance.Play("e_4_1");
		Singleton<EventManager>.Instance.refresh();
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(this.mItem.title);
	}

	public void onBuy()
	{
		PopupGold.showOfferwall = false;
		if (this.mItem.type == 1)
		{
			// A balance equal to the price is enough. The popup gets currency code 2, the price,
			// and buyGold as its confirm callback.
			if (this.mItem.price <= Singleton<UserInfoManager>.Instance.getGem())
			{
				string text = string.Format(Localization.Get("MENT_BUY_ITEM", true), string.Format("{0:n0}" + Localization.Get("STRING_GOLD", true), this.mItem.value));
				SceneBase.Instance.popupItemBuy.popupAnimation(text, 2, (int)this.mItem.price, new PopupItemBuy.Notification(this.buyGold));
			}
			else
			{
				SceneBase.Instance.showToast(Localization.Get("MENT_LOW_GEM", true));
			}
		}
		else if (this.mItem.type == 2)
		{
			Singleton<Day7InappManager>.Instance.InappPurchase(this.mItem.inapp_id);
		}
	}

	public void EventBonusSetting(BounusArrayData bounusArrayData)
	{
		// The event box follows the open flag only while the bonus badge is visible.
		if (this.mBonus.activeSelf)
		{
			this.mEventBox.SetActive(bounusArrayData.open);
		}
		if (bounusArrayData.open)
		{
			this.mLabel_EventPercent.text = bounusArrayData.percent;
			this.mLabelTitle.fontSize = 19;
			// The amount is the item's sub_title plus the event value, padded to two digits:
			// sub_title "5" with value 3 gives "08". Type 1, 2 or 3 picks the text key; any other
			// type leaves the text empty.
			int bonusAmount = int.Parse(this.mItem.sub_title) + bounusArrayData.value;
			string text = string.Empty;
			if (bounusArrayData.type == 1)
			{
				text = string.Format(Localization.Get("STRING_INAPP4", true), bonusAmount.ToString("D2"));
			}
			else if (bounusArrayData.type == 2)
			{
				text = string.Format(Localization.Get("STRING_INAPP2", true), bonusAmount.ToString("D2"));
			}
			else if (bounusArrayData.type == 3)
			{
				text = string.Format(Localization.Get("TEXT_BONUS_POINT", true), bonusAmount.ToString("D2"));
			}
			// The title becomes the item title followed by the bonus text in a second colour,
			// using the label's inline colour tags.
			this.mLabelTitle.text = string.Format("[401919]{0} [D94242]+ {1}[-][-]", this.mItem.title, text);
			this.mBonusCan.SetActive(true);
			this.sp_point.SetActive(false);
			this.sp_plus.SetActive(false);
			this.mLabelSubTitle.gameObject.SetActive(false);
			// class_flag 2 also shows the point and plus icons; a flag other than 1 or 2 hides the
			// bonus can block again.
			if (bounusArrayData.class_flag == 1)
			{
				this.sp_can.spriteName = "item_p17_can1";
			}
			else if (bounusArrayData.class_flag == 1)
			{
				this.sp_can.spriteName = "item_p17_can2";
			}
			else if (bounusArrayData.class_flag == 2)
			{
				this.sp_can.spriteName = "item_p17_can2";
				this.sp_point.SetActive(true);
				this.sp_plus.SetActive(true);
			}
			else
			{
				this.mBonusCan.SetActive(false);
			}
		}
	}
}
