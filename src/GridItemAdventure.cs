/*
 * Shows one character as a grid cell: it loads the character's sprite from the story asset bundle,
 * sets a class badge, and toggles the in-progress and finished markers from the character's stored
 * status. setData must run first, because updateLayout re-reads the record by mChData.chIndex;
 * while the cell is enabled, updateLayout also reruns on each database update notification. A
 * touch forwards the character index to the enclosing Scene.
 */
using UnityEngine;

public class GridItemAdventure : MonoBehaviour
{
    /*
    0 : null
    10 : ing
    11 : end
    */


    public UI2DSprite mSpriteCharacter;
    public UISprite mSpriteBadge;
    public GameObject mIng;
    public GameObject mEnd;

    public GameObject mSpriteCheck;

    // 데이터.
    private DBCharecter mChData;

    // Use this for initialization
    public void setData(DBCharecter charecter)
    {
        mChData = charecter;
        // 소스 체크.
        string path = Strings.getAssetBundleFile(Integers.ASSETBUNDLE_STORY_CH);
        // The sprite name below uses the zero-based chIndex plus one; for example, chIndex 0 loads
        // "ch1_b_1".
        AssetBundle source = Singleton<AssetBundleManager>.Instance.getAssetBundle(path);

        // 캐릭터 타입.
        mSpriteCharacter.sprite2D = source.LoadAsset(string.Format("ch{0:D}_b_1", mChData.chIndex + 1)
                                                , typeof(Sprite)) as Sprite;
        // 이미지 크기 설정.
        mSpriteCharacter.MakePixelPerfect();
        // MakePixelPerfect sizes the sprite to its native pixels, and this scale then shows it at
        // half that size.
        mSpriteCharacter.transform.localScale = new Vector3(0.5f, 0.5f, 1);

        // 캐릭터 정보.
        DataChInfo info = Singleton<DBManager>.Instance.getChInfo(mChData.chIndex);
        // The badge sprite is chosen by class number; for example, chclass 3 selects "class_3".
        mSpriteBadge.spriteName = string.Format("class_{0:D}", info.chclass);

        updateLayout();
    }

    public void onTouch()
    {
        Singleton<AudioManager>.Instance.Play("e_1");
        // SendMessage calls onTouchScrollViewItem on the nearest parent Scene's GameObject, so the
        // cell must sit under a Scene.
        GetComponentInParent<Scene>().SendMessage("onTouchScrollViewItem", mChData.chIndex);
    }

    private void updateLayout()
    {
        // The record is reloaded from the database so the markers follow the latest status rather
        // than the copy passed to setData.
        mChData = Singleton<DBManager>.Instance.selectCharecter(mChData.chIndex);
        // A status other than these three leaves both markers as they were.
        switch (mChData.status)
        {
            case Integers.CH_NONE:
                mIng.SetActive(false);
                mEnd.SetActive(false);
                break;

            case Integers.CH_ADVENTURE_ING:
                mIng.SetActive(true);
                mEnd.SetActive(false);
                break;

            case Integers.CH_ADVENTURE_END:
                mIng.SetActive(false);
                mEnd.SetActive(true);
                break;
        }

    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps only enabled cells refreshing on
        // database changes.
        Singleton<EventManager>.Instance.dbUpdateNotification += updateLayout;
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.dbUpdateNotification -= updateLayout;
    }
}
