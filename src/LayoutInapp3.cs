/*
 * Builds a scrolling grid of five bless items on start and loads the background from the
 * SPECITEMS_13 bundle. It reports itself to the parent PopupInapp on each enable.
 */
using UnityEngine;

public class LayoutInapp3 : MonoBehaviour
{
    public UI2DSprite mSpriteBg;

    private GameObject mPrefab;

    public UIGrid mGrid;
    public UIScrollView mScrollView;

	// Use this for initialization
	void Start () {
        mPrefab = Resources.Load("Prefab/InappblessItem") as GameObject;

        // The count is fixed at five. Each item gets its index as both its name and its data key,
        // from 0 to 4.
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = Instantiate(mPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
            obj.name = i.ToString();
            obj.transform.parent = mGrid.transform;
            // Setting transform.parent keeps the world transform, so the local scale is reset to 1
            // to match the grid.
            obj.transform.localScale = new Vector3(1f, 1f, 1f);

            obj.GetComponent<PrefabBleesItem>().setData(i);
        }

        // Repositioning must follow all the adds, and the scroll reset must follow the reposition,
        // so the view starts at the first item.
        mGrid.Reposition();
        mScrollView.ResetPosition();

        string filename = Strings.getAssetBundleFile(ATLAS.SPECITEMS_13);
        AssetBundle assetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(filename);
        mSpriteBg.sprite2D = assetBundle.LoadAsset("box_package_3", typeof(Sprite)) as Sprite;
	}

    void OnEnable()
    {
        GetComponentInParent<PopupInapp>().SendMessage("enableLayout", this);
    }

    void OnDisable()
    {

    }
}
