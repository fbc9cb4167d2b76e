/*
 * Lists the daily quests and offers ad buttons that open an offerwall. Start builds one list item
 * per quest row once. popup only rebinds fresh data to those existing items before showing the
 * popup. Awake decides which ad buttons are visible.
 */
using UnityEngine;
using System.Collections.Generic;

using IgaworksUnityAOS;


public class PopupDailyQuest : Layer 
{
	public  UIGrid			mGrid;
	
	private List<PrefabDailyQuestItem> mItems = new List<PrefabDailyQuestItem>();

	public GameObject[] mAdButtons;

	private void Awake()
	{
		// With Alsavio ads on, only button index 3 is switched on; with them off, every ad button
		// is hidden.
		if (Day7ADLib.Instance.isUseDay7Ad())
			mAdButtons[3].SetActive(true);
		else
		{
			for (int i = 0; i < mAdButtons.Length; ++i)
			{
				mAdButtons[i].SetActive(false);
			}
		}
	}

	private void Start()
	{
		// Start runs once, so new items are created only on the first activation. Later openings
		// reuse mItems.
		List<DBDailyQuest> dailyQuests	= Singleton<DBManager>.Instance.selectDailyQuest();
		GameObject dailyQuestItem		= Resources.Load("Prefab/DailyQuestItem") as GameObject;

		for (int i=0; i<dailyQuests.Count; i++)
		{
			GameObject item = Instantiate(dailyQuestItem, new Vector3(0, 0, 0), Quaternion.identity);
			// Items are named with two digits, for example "00" and "01", so their names sort in
			// creation order.
			item.name						= string.Format("{0:D2}", i);
			item.transform.parent			= mGrid.transform;
			item.transform.localScale		= new Vector3(1f, 1f, 1f);
			
			PrefabDailyQuestItem script	= item.GetComponent<PrefabDailyQuestItem>();
			script.setData(dailyQuests[i]);
			mItems.Add(script);
		}
		
		mGrid.Reposition();
	}

	public void popup()
	{
		List<DBDailyQuest> dailyQuests	= Singleton<DBManager>.Instance.selectDailyQuest();
		// This loop assumes the query still returns at least as many rows as items were created in
		// Start.
		for (int i=0; i<mItems.Count; i++)
			mItems[i].setData(dailyQuests[i]);
		
		gameObject.SetActive(true);
	}

	public override void onEndLayer() { onClose(); }

	public void onClose()
	{
		Singleton<AudioManager>.Instance.Play("e_1");

		gameObject.SetActive(false);
	}

	/// <summary>
	/// All four free-gold handlers open the same offerwall.
	/// </summary>
	public void onGoldFree1()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}

	public void onGoldFree2()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}

	public void onGoldFree3()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}


	public void onGoldFree4()
	{
		Singleton<AudioManager>.Instance.Play("e_1");
		Day7OfferwallAds.Instance.ShowOfferwall2();
	}


}
