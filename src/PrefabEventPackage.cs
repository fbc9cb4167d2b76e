/*
 * Shows one of four sale-bundle popups, chosen by an index from 0 to 3 that picks every per-bundle
 * value below: panel depth, background sprite, prices, item names, item amounts and the in-app
 * key. EventPackageSetting stores that index and fills the popup. OnEnable reads the per-day
 * "don't show today" flag for whatever index was last stored. onClick then either starts a
 * purchase, toggles the flag, or saves the flag and closes. Every close goes through onOk, which
 * hides this popup and turns off the shared background once no sibling popup is still open.
 */
using System;
using UnityEngine;

public class PrefabEventPackage : Layer
{
	public UI2DSprite sp_bg;

	public UILabel Label_ment;

	public UILabel Label_date;

	public UILabel[] Label_name;

	public UILabel[] Label_number;

	public UILabel Label_price;

	public UILabel Label_salePrice;

	public UILabel Label_TodayStop;

	public GameObject sp_check_icon;

	/// <summary>
	/// Row is the bundle index; column 0 is shown as the list price and column 1 as the sale price.
	/// Every language except TW reads this table; TW reads arPrice_TW.
	/// </summary>
	private string[,] arPrice_EN = new string[,]
	{
		{
			"24.00",
			"5.99"
		},
		{
			"40.00",
			"5.99"
		},
		{
			"18.00",
			"8.99"
		},
		{
			"110.00",
			"8.99"
		}
	};

	private string[,] arPrice_TW = new string[,]
	{
		{
			"720",
			"180"
		},
		{
			"1200",
			"180"
		},
		{
			"540",
			"270"
		},
		{
			"3300",
			"270"
		}
	};

	/// <summary>
	/// Localized item names per bundle, filled in Awake; only the first three columns of each row
	/// are set, so the fourth stays null.
	/// </summary>
	private string[,] Package_Name = new string[4, 4];

	/// <summary>
	/// Per bundle, the amount text shown beside each name; a cell that is exactly "#" is shown as
	/// the localized OPENER_NAME text instead.
	/// </summary>
	private string[,] Point = new string[,]
	{
		{
			"1000",
			"1500",
			"3"
		},
		{
			"500",
			"30000",
			"5"
		},
		{
			"1000",
			"#",
			"2000"
		},
		{
			"1000",
			"500",
			"2000"
		}
	};

	/// <summary>
	/// In-app product key passed to the purchase call, indexed by the bundle index.
	/// </summary>
	private string[] Inapp_Key = new string[]
	{
		"can_rubypack_glo_5500",
		"can_kranpack_glo_5500",
		"can_canpack_glo_8800",
		"can_selectpack_glo_8800"
	};

	/// <summary>
	/// Bundle index set by EventPackageSetting; it selects table rows and is part of both stored
	/// flag keys.
	/// </summary>
	private int mIndex;

	/// <summary>
	/// Local state of the check box; it is written to storage only when the popup is closed with
	/// btn_x.
	/// </summary>
	private bool popup_check;

	private void Awake()
	{
		base.isStatic = true;
		// Rows line up with the rows of Point, so Package_Name[i, j] names the amount shown from
		// Point[i, j].
		this.Package_Name[0, 0] = Localization.Get("STRING_GOLD", true);
		this.Package_Name[0, 1] = Localization.Get("STRING_GEM", true);
		this.Package_Name[0, 2] = Localization.Get("LOTTO_NAME", true);
		this.Package_Name[1, 0] = Localization.Get("STRING_GEM", true);
		this.Package_Name[1, 1] = Localization.Get("STRING_GOLD", true);
		this.Package_Name[1, 2] = Localization.Get("LOTTO_NAME", true);
		this.Package_Name[2, 0] = Localization.Get("STRING_GEM", true);
		this.Package_Name[2, 1] = Localization.Get("CAN_CLASS", true);
		this.Package_Name[2, 2] = Localization.Get("STRING_GOLD", true);
		this.Package_Name[3, 0] = Localization.Get("STRING_GEM", true);
		this.Package_Name[3, 1] = Localization.Get("PONT_NAME", true);
		this.Package_Name[3, 2] = Localization.Get("STRING_GOLD", true);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		// The "don't show today" flag is stored per bundle index and per day of the game's clock. A
		// new day gives a new key, so the popup appears again.
		string today = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
		string key = string.Format(Prefs.PACKAGE_POPUP_OFF, this.mIndex, today);
		this.popup_check = Prefs.GetBool(key, false);
		this.sp_check_icon.SetActive(this.popup_check);
	}

	public override void onEndLayer()
	{
		// Ending the layer closes it the same way as the ok path, including the background check
		// in onOk.
		this.onOk();
	}

	public void EventPackageSetting(int index, PackageData packageData)
	{
		this.mIndex = index;
		string bgName = string.Empty;
		// An index outside 0 to 3 matches no branch, and the table lookups below then throw
		// IndexOutOfRangeException.
		if (index == 0)
		{
			// Lower indices get higher panel depths, from 305 down to 302, so bundle 0 draws on
			// top when several bundle popups are open.
			base.transform.GetComponent<UIPanel>().depth = 305;
			bgName = "pakege_01_ruby";
			this.Label_ment.text = Localization.Get("RUBY_PACKAGE", true);
		}
		else if (index == 1)
		{
			base.transform.GetComponent<UIPanel>().depth = 304;
			bgName = "pakege_02_kran";
			this.Label_ment.text = Localization.Get("KRAN_PACKAGE", true);
		}
		else if (index == 2)
		{
			base.transform.GetComponent<UIPanel>().depth = 303;
			bgName = "pakege_03_can";
			this.Label_ment.text = Localization.Get("CAN_PACKAGE", true);
		}
		else if (index == 3)
		{
			base.transform.GetComponent<UIPanel>().depth = 302;
			bgName = "pakege_04_point";
			this.Label_ment.text = Localization.Get("SELECT_POINT_PACKAGE", true);
		}
		if (SceneBase.LANGUAGE_TYPE == "TW")
		{
			this.Label_price.text = this.arPrice_TW[index, 0];
			this.Label_salePrice.text = this.arPrice_TW[index, 1];
		}
		else
		{
			this.Label_price.text = this.arPrice_EN[index, 0];
			this.Label_salePrice.text = this.arPrice_EN[index, 1];
		}
		this.Label_TodayStop.text = Localization.Get("PACKAGE_STOP", true);
		// The language code is appended to the base name: index 1 with language TW loads
		// "pakege_02_kran_TW" from the in-app asset bundle.
		bgName = string.Format("{0}_{1}", bgName, SceneBase.LANGUAGE_TYPE);
		string assetBundleFile = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_INAPP);
		AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(assetBundleFile);
		this.sp_bg.sprite2D = (assetBundle.LoadAsset(bgName, typeof(Sprite)) as Sprite);
		for (int i = 0; i < this.Label_number.Length; i++)
		{
			this.Label_name[i].text = this.Package_Name[index, i];
		}
		for (int j = 0; j < this.Label_number.Length; j++)
		{
			// Only an exact "#" cell is replaced, so the result is just the localized name; every
			// other cell is shown as stored.
			if (this.Point[index, j].Equals("#"))
			{
				this.Label_number[j].text = this.Point[index, j].Replace("#", Localization.Get("OPENER_NAME", true));
			}
			else
			{
				this.Label_number[j].text = this.Point[index, j];
			}
		}
		// Time left until end_dt is shown as whole hours and minutes, without wrapping hours at
		// 24: 1 day 3 h 5 m left gives "27h 05m". An end time at or before now shows "00h 00m".
		DateTime now = Singleton<TimeManager>.Instance.Now;
		DateTime t = Convert.ToDateTime(packageData.end_dt);
		if (t > now)
		{
			TimeSpan timeSpan = t - now;
			int hours = (int)timeSpan.TotalHours;
			int minutes = timeSpan.Minutes;
			this.Label_date.text = string.Format("{0}h {1}m", hours.ToString("D2"), minutes.ToString("D2"));
		}
		else
		{
			this.Label_date.text = "00h 00m";
		}
	}

	public void onClick(GameObject _button)
	{
		if (_button.name.Equals("btn_buy"))
		{
			PackageData packageData = Singleton<NetWork_script>.Instance.getPackageData();
			// The bought flag is keyed by index + 1 and the server's goods_version, unlike the
			// popup-off key, which uses the raw index. An existing flag only shows a toast;
			// otherwise the purchase runs with onOk as its callback.
			string key = string.Format(Prefs.PACKAGE_BUY, this.mIndex + 1, packageData.goods_version);
			if (Prefs.GetBool(key, false))
			{
				SceneBase.Instance.showToast(Localization.Get("INAPP_BUY_MENT", true));
			}
			else
			{
				SceneBase.Instance.PackageInApp(new Action(this.onOk), this.Inapp_Key[this.mIndex]);
			}
		}
		else if (_button.name.Equals("btn_check"))
		{
			// Toggling only changes local state and the icon; nothing is stored yet.
			this.popup_check = !this.popup_check;
			this.sp_check_icon.SetActive(this.popup_check);
		}
		else if (_button.name.Equals("btn_x"))
		{
			if (this.popup_check)
			{
				// The key uses today's date on the game clock, the same key that OnEnable reads.
				string today = Singleton<TimeManager>.Instance.Now.ToString("yyyy-MM-dd");
				string key = string.Format(Prefs.PACKAGE_POPUP_OFF, this.mIndex, today);
				Prefs.SetBool(key, true);
			}
			this.onOk();
		}
	}

	public void onOk()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		// The popup is hidden first, so if it is one of the children scanned below, it is not
		// counted as open. Child 0 is skipped. If any later child is active, the method returns
		// and sprite_bg is left as it is; sprite_bg is turned off only when none is active.
		base.gameObject.SetActive(false);
		bool active = false;
		for (int i = 1; i < SceneBase.Instance.popupEventPackage.transform.transform.childCount; i++)
		{
			if (SceneBase.Instance.popupEventPackage.transform.GetChild(i).gameObject.activeSelf)
			{
				active = true;
				return;
			}
		}
		SceneBase.Instance.popupEventPackage.transform.Find("sprite_bg").gameObject.SetActive(active);
	}
}
