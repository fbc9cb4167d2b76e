/*
 * Shows one pet in the shop with a looping Spine animation and handles buying it. setData must run
 * first: it sets the index that Update uses for motions and ownership lookups, and the DataShopPet
 * whose price and currency the buy path reads. onBuy only opens the purchase popup. onBuyOk,
 * called back on confirm, checks the balance, deducts it, records ownership and swaps Buy for
 * Have.
 */
using UnityEngine;

public class PrefabShopPet : MonoBehaviour {
	public UILabel mLabelTitle;
	public UILabel mLabelSubTitle;
	public UILabel mLabelDesc;
	public UILabel mLabelPrice;
	public UISprite mSpritePrice;
	public UISprite mSpriteTitle;
	public GameObject mBuy;
	public GameObject mHave;
	public GameObject mSpecial;	// special
	public UIButton mBtnBuy;
	
	private DataShopPet mDataPet;
	private int mIndex = -1;
	private bool mFreeBuy;
	
	/// <summary>
	/// Seconds until the next random motion; because it starts at 0, the first Update after setData
	/// picks one at once.
	/// </summary>
	private float mStatusTime;
	public SkeletonAnimation mSkelAnim;
	
	/// <summary>
	/// One row per pet index; Update picks column 0 or 1 at random.
	/// </summary>
	private static string[,] MOTIONS = new string[,] {
		{ "1_loading", "3_motion" },
		{ "1_loading", "3_motion" },
		{ "1_loading", "3_motion" },
		{ "1_loading", "2_walk" },
		{ "1_loading", "3_motion" },
		{ "1_loading", "2_walk" },
	};
	
	void Update() {
		if( mIndex != -1 && mSkelAnim != null ) {
			if( mStatusTime <= 0 ) {
				// Integer Random.Range excludes its upper bound, so the next switch comes after 10
				// to 14 seconds, and Range(0,2) yields only 0 or 1.
				mStatusTime = UnityEngine.Random.Range( 10, 15 );
				mSkelAnim.state.SetAnimation( 0, MOTIONS[mIndex,UnityEngine.Random.Range(0,2)], true );
			}
			mStatusTime -= UnityEngine.Time.deltaTime;
		}
	}
	
	public void setData( int index, DataShopPet data ) {
		mIndex = index;
		mDataPet = data;

		string spineName = "Spine/" + Strings.PET_NAMES[mIndex];
		mSkelAnim.skeletonDataAsset = Singleton<ResourcesManager>.Instance.load(spineName) as SkeletonDataAsset;
		mSkelAnim.Reset();
		
		// A queue of 3001 draws the skeleton after Unity's default transparent queue of 3000.
		mSkelAnim.gameObject.GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 3001;
		
		mLabelTitle.text = data.title;
		mLabelSubTitle.text = data.subtitle.Replace("\\n", "\n");
		
		mLabelPrice.text = data.price.ToString();
		switch( data.currency )	{	case Integers.CURRENCY_GOLD:	mSpritePrice.spriteName = "iteam_p0_f_2";	break;	// 골드
									case Integers.CURRENCY_GEM:	mSpritePrice.spriteName = "iteam_p0_f_3";	break;	// 젬
									case Integers.CURRENCY_TICKET:	mSpritePrice.spriteName = "iteam_p0_f_1";	break;	// 보석			
		}
		
		if(data.special) {
			mSpecial.SetActive(true);
		}
		else {
			mSpecial.SetActive(false);
		}
		
		// Ownership comes from saved user data, so an owned pet shows Have instead of Buy.
		if( Singleton<UserInfoManager>.Instance.getPetBuy(mIndex) ) {
			mBuy.SetActive(false);
			mHave.SetActive(true);
		} else {
			mBuy.SetActive(true);
			mHave.SetActive(false);
		}
		
	}
	
	void onBuyOk() {
		int currency = mDataPet.currency;
		// Each branch returns before any ownership change if the balance is below the price; a
		// short gold balance opens the guide popup rather than a toast.
		switch( currency )	{	case 1:	{	// 골드
											int gold = Singleton<UserInfoManager>.Instance.getGold();
											if( gold < mDataPet.price ) {
												SceneBase.Instance.popupGuide.popup();
												return;
											} else {
												Singleton<UserInfoManager>.Instance.minusGold( mDataPet.price );
											}
										}
										break;
										
								case 2:	{	// 젬
											int gem = Singleton<UserInfoManager>.Instance.getGem();
											if( gem < mDataPet.price ) {
												SceneBase.Instance.showToast( Localization.Get( "MENT_LOW_GEM", true ) );
												return;
											} else {
												Singleton<UserInfoManager>.Instance.minusGem( mDataPet.price );
											}
										}
										break;
								case 3:	{	// 보석
											int ticket = Singleton<UserInfoManager>.Instance.getTicket();
											if( ticket < mDataPet.price ) {
												SceneBase.Instance.showToast( Localization.Get( "MENT_LOW_TICKET", true ) );
												return;
											} else {
												Singleton<UserInfoManager>.Instance.minusTicket( mDataPet.price );
											}
										}
										break;
										
		}
		
		// Reached only after a successful deduction; the purchase time is saved as a string.
		Singleton<UserInfoManager>.Instance.setPetBuy( mIndex, true );
		Singleton<UserInfoManager>.Instance.setPetTime( mIndex, Singleton<TimeManager>.Instance.Now.ToString() );
		BuyUIReset();
		
		//부화기에 구매메세지(버튼OFF)를 보낸다
		GetComponentInParent<LayoutShopPet>().SendMessage("PackageBtnOFF",this);
		
		string msg = string.Format( Localization.Get( "MENT_BUY_COMPLETE", true ), mDataPet.title );
		SceneBase.Instance.showToast( msg );
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("펫_"+mDataPet.title);
		
	}
	
	public void onBuy() {
		Singleton<AudioManager>.Instance.Play("e_1");
		
		bool haveOne = false;
		// If any pet 0 to 6 is already owned, the plain buy message is used; otherwise the message
		// also names the incubator package.
		for( int i=0; i<=6; ++i ) {
			if( Singleton<UserInfoManager>.Instance.getPetBuy(i) ) {
				haveOne = true;
			}
		}
		
		string ment = string.Empty;
		if(haveOne == true) {
			ment = string.Format( Localization.Get( "MENT_BUY_ITEM", true ), mDataPet.title );
		}
		else {
			ment = string.Format( Localization.Get( "MENT_INCUBATOR_BUY_ITEM", true ), Localization.Get("PACKAGE_NAME_2", true), mDataPet.title );		
		}
		
		// Nothing is spent here; onBuyOk runs only if the popup confirms.
		SceneBase.Instance.popupItemBuy.popupAnimation( ment, mDataPet.currency, mDataPet.price, onBuyOk );
	}
	
	public void BuyUIReset()
	{
		Singleton<EventManager>.Instance.refresh();
		mBuy.SetActive(false);
		mHave.SetActive(true);
		
	}
}
