/*
 * Fetches three sets of server settings (package offers, bonus products and can purchase data) and
 * caches each parsed result on this singleton. Each public coroutine builds a URL from the current
 * time string, the Test flag and the server language. It then hands the request to
 * WWWHelper.SendPost, naming a matching callback coroutine. Each callback unescapes and parses the
 * JSON reply, resets its cached field to null, and refills it only when the reply code equals
 * MSGCODE.successed. It then invokes the caller's delegate with null, and callers read the outcome
 * through the three getters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class NetWork_script : Singleton<NetWork_script>
{
	JSONObject jsone;


    /// <summary>
    /// Holds the value the reply's code field must match before any data is parsed into the cached
    /// objects.
    /// </summary>
    public enum MSGCODE
    {
        successed = 31000000
    }

 	public UnityEngine.WWW www;

	PackageData mPackageData;
	BounusData mBounusData;
	CanData mCanData;

    /// <summary>
    /// Goes into every URL as its ToString text, so false is sent as "False".
    /// </summary>
    bool Test = false;

	/// <summary>
	/// Completion signature for the three checks; every callback here invokes it with null, so the
	/// result must be read from the getters instead.
	/// </summary>
	public delegate void FunctionDelegate(System.Object param);

    //*********************************************************
    // Package 옵션체크
    //
    //*********************************************************
    public IEnumerator PackageCheck(FunctionDelegate callback)
    {
        string toDay = Singleton<TimeManager>.Instance.strNow;

        // Arguments are supplied in the order time string, Test flag, language, so the URL
        // template must place its placeholders to match.
        string url = string.Format(Strings.SERVER_URL_PACKAGE, toDay, Test.ToString(), SceneBase.SERVER_LANG);

        // PackageCheck_CallBack is passed as the response handler, and the caller's delegate
        // travels with it to be invoked once parsing is done.
        yield return StartCoroutine(WWWHelper.Instance.SendPost(url, null, PackageCheck_CallBack, callback));
    }
    IEnumerator PackageCheck_CallBack(WWW www, FunctionDelegate callback, System.Object param)
    {
        string packet = Regex.Unescape(www.text);

        var json = new JSONObject(packet);
        if(json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            yield break;
        }

        // The code arrives as a JSON string rather than a number, so it is read through .str and
        // parsed as an int.
        int code = int.Parse(json.GetField("code").str);

        // Cleared before the check, so a non-success reply makes getPackageData return null
        // instead of data from an earlier call.
        mPackageData = null;
        if(code == (int)MSGCODE.successed)
        {
            // Only the first element of the data array is read.
            var data = json.GetField("data")[0];

            Hashtable hParam = new Hashtable();
            mPackageData = new PackageData();

            mPackageData.goods_version = (int)data.GetField("goods_version").n;
            mPackageData.start_dt = data.GetField("start_dt").str;
            mPackageData.end_dt = data.GetField("end_dt").str;
			mPackageData.is_test = data.GetField("is_test").b;

            List<PackageArrayData> listArray = new List<PackageArrayData>();
            // Reads package_1 through package_4 only. Absent keys are skipped rather than padded,
            // so if package_2 is missing, package_3 ends up at list index 1.
            for(int i = 1; i < 5; i++)
            {
                var array = data.GetField("package_" + i);
                PackageArrayData data_array = new PackageArrayData();
                if(array != null)
                {
                    data_array.open = array.GetField("open").b;
                    data_array.image_url_EN = array.GetField("image_url_EN").str;
                    data_array.image_url_TW = array.GetField("image_url_TW").str;
                    listArray.Add(data_array);
                }
            }
            mPackageData.arPackageList = listArray;
        }

        // Runs for both success and non-success codes, so the delegate alone does not signal
        // success.
        callback(null);

        yield return new WaitForEndOfFrame();
    }

    //*********************************************************
    // Bounus 옵션체크
    //
    //*********************************************************
    public IEnumerator BonusCheck(FunctionDelegate callback)
    {
        string toDay = Singleton<TimeManager>.Instance.strNow;

        string url = string.Format(Strings.SERVER_URL_BOUNUS, toDay, Test.ToString(), SceneBase.SERVER_LANG);

        yield return StartCoroutine(WWWHelper.Instance.SendPost(url, null, BounusCheck_CallBack, callback));
    }
    IEnumerator BounusCheck_CallBack(WWW www, FunctionDelegate callback, System.Object param)
    {
        string packet = Regex.Unescape(www.text);

        var json = new JSONObject(packet);
        if(json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            yield break;
        }

        int code = int.Parse(json.GetField("code").str);

        // Reset for the same reason as in PackageCheck_CallBack: a failed reply leaves
        // getBounusData returning null.
        mBounusData = null;
        if(code == (int)MSGCODE.successed)
        {
            var data = json.GetField("data")[0];

            Hashtable hParam = new Hashtable();
            mBounusData = new BounusData();
            mBounusData.start_dt = data.GetField("start_dt").str;
            mBounusData.end_dt = data.GetField("end_dt").str;
            mBounusData.image_url_EN = data.GetField("image_url_EN").str;
            mBounusData.image_url_TW = data.GetField("image_url_TW").str;
			mBounusData.is_test = data.GetField("is_test").b;

            List<BounusArrayData> listArray = new List<BounusArrayData>();
            // Reads product_1 through product_5, one slot more than the package loop; absent
            // products are skipped in the same way.
            for(int i = 1; i <= 5; i++)
            {
                var array = data.GetField("product_" + i);
                BounusArrayData data_array = new BounusArrayData();

                if(array != null)
                {
                    data_array.open = array.GetField("open").b;
                    // class_flag, type and value are JSON numbers truncated to int, while percent
                    // is kept as the raw string.
                    data_array.class_flag = (int)array.GetField("class_flag").n;
                    data_array.type = (int)array.GetField("type").n;
                    data_array.value = (int)array.GetField("value").n;
                    data_array.percent = array.GetField("percent").str;
                    listArray.Add(data_array);
                }
            }
            mBounusData.arBounusList = listArray;

            hParam.Add("InfoBounus", mBounusData);
        }

        callback(null);

		yield return new WaitForEndOfFrame();

    }

    //*********************************************************
    // CAN 구입
    // CanCheck
    //*********************************************************
    public IEnumerator CanCheck(FunctionDelegate callback)
    {
        string toDay = Singleton<TimeManager>.Instance.strNow;

        string url = string.Format(Strings.SERVER_URL_CAN, toDay, Test.ToString(), SceneBase.SERVER_LANG);

        yield return StartCoroutine(WWWHelper.Instance.SendPost(url, null, CanCheck_CallBack, callback));
    }
    IEnumerator CanCheck_CallBack(WWW www, FunctionDelegate callback, System.Object param)
    {
        string packet = Regex.Unescape(www.text);

        var json = new JSONObject(packet);
        if(json == null)
        {
            Debug.LogError("Failed Result:" + packet);
            yield break;
        }


        int code = int.Parse(json.GetField("code").str);
        // Reset before parsing, so getCanData returns null after any non-success reply.
        mCanData = null;
        if(code == (int)MSGCODE.successed)
        {
            var data = json.GetField("data")[0];

            Hashtable hParam = new Hashtable();
            mCanData = new CanData();
            mCanData.start_dt = data.GetField("start_dt").str;
            mCanData.end_dt = data.GetField("end_dt").str;
            mCanData.is_test = data.GetField("is_test").b;

            mCanData.price_type = (int)data.GetField("price_type").n;
            mCanData.price = (int)data.GetField("price").n;
            mCanData.subtitle_EN = data.GetField("subtitle_EN").str;
            mCanData.subtitle_TW = data.GetField("subtitle_TW").str;
            mCanData.message_EN = data.GetField("message_EN").str;
            mCanData.message_TW = data.GetField("message_TW").str;
            mCanData.image_url_EN = data.GetField("image_url_EN").str;
            mCanData.image_url_TW = data.GetField("image_url_TW").str;

            // percent 배열 
            mCanData.class_percent = new float[10];
            // class_percent always has ten slots; entries beyond the count the server sends stay
            // 0, e.g. four values fill indexes 0 to 3 and leave 4 to 9 at 0.
            var classPercent = data.GetField("class_percent");
            for(int i = 0; i < classPercent.Count; i++)
            {
                mCanData.class_percent[i] = classPercent[i].n;
            }

            // 캐릭터 내용
            Dictionary<int, List<CanArrayData>> canArrayData = new Dictionary<int, List<CanArrayData>>();
            // Each class_1 to class_5 array becomes a list stored under its number, so
            // arCanList[3] holds the class_3 characters in server order.
            for(int i = 1; i <= 5; i++)
            {
                var returnData = data.GetField("class_" + i);
                List<CanArrayData> listArray = new List<CanArrayData>();

                for(int j = 0; j < returnData.Count; j++)
                {
                    CanArrayData canData = new CanArrayData();
                    canData.ch_name   = returnData[j].GetField("ch_name").str;
                    canData.ch_id   = (int)returnData[j].GetField("ch_id").n;
                    // ch_per stays a float, unlike ch_id, which is truncated to int.
                    canData.ch_per  = returnData[j].GetField("ch_per").n;
                    listArray.Add(canData);
                }
                canArrayData.Add(i, listArray);
            }
            mCanData.arCanList = canArrayData;
        }

        callback(null);

        yield return new WaitForEndOfFrame();

    }

    /// <summary>
    /// Returns null until a successful PackageCheck reply, and again after any later non-success
    /// reply.
    /// </summary>
    public PackageData getPackageData()
    {
        return mPackageData;
    }

    /// <summary>
    /// Bounus 리턴
    /// </summary>
    public BounusData getBounusData()
    {
        return mBounusData;
    }

    /// <summary>
    /// can 리턴
    /// </summary>
    public CanData getCanData()
    {
        return mCanData;
    }
}
