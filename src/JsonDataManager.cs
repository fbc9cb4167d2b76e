/*
 * Loads per-language JSON text assets from Resources under "json/" plus SceneBase.LANGUAGE_TYPE,
 * parses them with JSONObject, and turns each record into typed data objects held in ArrayLists.
 * Most getters parse on their first call, store the result in a field and return that same list on
 * later calls. The cached lists are never rebuilt here, so the language in effect at first load
 * stays in use. getBuildStoryInfo parses again on every call, and addChInfoDB writes its records
 * into DBManager instead of keeping them. Absent keys fall back to defaults through the small get
 * helpers instead of failing.
 */
using UnityEngine;
using System.Collections;

public class JsonDataManager : Singleton<JsonDataManager>
{
	/// <summary>
	/// Caches, one per JSON file, each null until its getter first runs. incubatorInfo, buildInfo
	/// and the text tables hold one inner ArrayList per element of the outer JSON array.
	/// </summary>
	ArrayList incubatorInfo;
    ArrayList shopCanInfo;
    ArrayList shopPetInfo;
    ArrayList shopThemaInfo;
	ArrayList classInfo;
	ArrayList buildInfo;
    ArrayList tipInfo;
	ArrayList townTalkInfo;
	ArrayList storyInfo;
	ArrayList greetingInfo;
	ArrayList adventureLogInfo;
    ArrayList adventureIngInfo;
    ArrayList adventureEndInfo;
    ArrayList illustMents;
	ArrayList questInfo;
	ArrayList dailyQuestInfo;
    ArrayList shopGoldInfo;
    ArrayList shopGemInfo;
    ArrayList shopSkinInfo;
    ArrayList eventReward;

    /// <summary>
    /// Returns null for an absent key, so any caller that reads .list on the result must check for
    /// null first, as getQuestInfo does.
    /// </summary>
    JSONObject getJSONObject(JSONObject jsonObject, string key)
    { 
        if (jsonObject.HasField(key))
            return jsonObject.GetField(key);
        else
            return null;
    }

    /// <summary>
    /// An absent key yields string.Empty rather than null, so callers can call Replace on the
    /// result without a null check.
    /// </summary>
    string getString(JSONObject jsonObject, string key)
    { 
        if (jsonObject.HasField(key))
            return jsonObject.GetField(key).str;
        else
            return string.Empty;
    }

    /// <summary>
    /// The numeric field is cast to int, which truncates toward zero: 2.9 becomes 2 and -1.5
    /// becomes -1. An absent key yields 0.
    /// </summary>
    int getInt(JSONObject jsonObject, string key)
    {
        if (jsonObject.HasField(key))
            return (int)jsonObject.GetField(key).n;
        else
            return 0;
    }

    /// <summary>
    /// An absent key yields 0.0f, which a caller cannot tell apart from a stored zero.
    /// </summary>
    float getFloat(JSONObject jsonObject, string key)
    {
        if (jsonObject.HasField(key))
            return (float)jsonObject.GetField(key).n;
        else
            return 0.0f;
    }

    /// <summary>
    /// An absent key yields false, so a flag that is left out of the JSON reads as off.
    /// </summary>
    bool getBool(JSONObject jsonObject, string key)
    {
        if (jsonObject.HasField(key))
            return jsonObject.GetField(key).b;
        else
            return false;
    }

	/// <summary>
	/// The file must be an array of arrays. Result[i][j] is the j-th DataIncubatorUpgrade of group
	/// i, so a file [[a,b],[c]] gives two inner lists of sizes 2 and 1.
	/// </summary>
	public ArrayList getIncubatorInfo(){
		if (incubatorInfo == null) {
			// Resources.Load returns null when no asset exists at the path, and text.text would
			// then throw. Every loader in this class relies on the file existing for the current
			// language.
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/incubator_info");
			JSONObject json = new JSONObject(text.text);
			incubatorInfo = new ArrayList();
			for(int i = 0; i < json.list.Count; i++) {
				var list = new ArrayList();
				for(int j = 0; j < json[i].list.Count;j++){
					DataIncubatorUpgrade data = new DataIncubatorUpgrade();
					data.name = getString(json[i].list[j], "name");
					data.desc = getString(json[i].list[j], "desc");
					data.icon = getString(json[i].list[j], "icon");
					data.filename = getString(json[i].list[j], "filename");
					data.quest_id = getInt(json[i].list[j], "quest_id");
					data.price = getInt(json[i].list[j], "price");
					data.currency = getInt(json[i].list[j],"currency");
					data.value = getFloat(json[i].list[j], "value");
					list.Add(data);
				}
				incubatorInfo.Add(list);
			}
		}
		return incubatorInfo;
	}

    /// <summary>
    /// Parses every character record and inserts it through DBManager without caching anything.
    /// Each call repeats all the inserts, and what a repeated insert does is up to
    /// DBManager.insert.
    /// </summary>
    public void addChInfoDB(){
        TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/ch_info");
        JSONObject json = new JSONObject(text.text);

        for(int i = 0; i < json.list.Count; i++) {
            DataChInfo info = new DataChInfo();
            // The character index is the record's position in the file, so reordering the JSON
            // array renumbers the characters.
            info.chIndex = i;
            info.name = getString(json[i], "name");
            info.subname = getString(json[i], "subname");
            info.origin = getString(json[i], "origin");
            info.area = getString(json[i], "area");
            info.illust = getString(json[i], "illust");
            info.info = getString(json[i], "info");
            // The JSON key "class" is stored in chclass.
            info.chclass = getInt(json[i], "class");
            info.reward = getInt(json[i], "reward");
            info.point = getInt(json[i], "point");
            info.point_price = getInt(json[i], "point_price");
            info.ch_type = getInt(json[i],"ch_type");
            info.group_id = getInt(json[i],"group_id");
			info.widget_currency = getInt(json[i],"widget_currency");
			info.widget_price = getInt(json[i],"widget_price");

            // limit_point is read only for event-type characters. For any other ch_type this
            // method leaves the field unset.
            switch(info.ch_type){
                case Integers.CHTYPE_EVENT:
                    info.limit_point = getInt(json[i], "limit_point");
                    break;
            }
			
			Singleton<DBManager>.Instance.insert(info);
        }
    }

    /// <summary>
    /// Each record must contain a "per" array. getJSONObject returns null when the key is absent,
    /// and reading .list on that result would throw.
    /// </summary>
    public ArrayList getShopCanInfo(){
        if (shopCanInfo == null) {
            TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/shop_can");
            JSONObject json = new JSONObject(text.text);
            shopCanInfo = new ArrayList();

            for(int i = 0; i < json.list.Count; i++) {
                DataShopCan info = new DataShopCan();
                info.title = getString(json[i], "title");
                info.subtitle = getString(json[i], "subtitle");
                info.desc = getString(json[i], "desc");
                info.icon = getString(json[i], "icon");
                info.title_image = getString(json[i],"title_image");
                info.special = getBool(json[i], "special");
                info.currency = getInt(json[i], "currency");
                info.quest_id = getInt(json[i], "quest_id");
                info.price = getInt(json[i], "price");

                JSONObject jsonObjPer = getJSONObject(json[i], "per");
                // per gets exactly one float per element of the JSON array, in the same order. An
                // empty array gives a zero-length per.
                info.per = new float[jsonObjPer.list.Count];
                for(int j = 0; j < jsonObjPer.list.Count; j++){
                    info.per[j] = jsonObjPer.list[j].f;
                }

                shopCanInfo.Add(info);
            }
        }
        return shopCanInfo;
    }

    public ArrayList getShopPetInfo(){
        if (shopPetInfo == null) {
            TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/shop_pet");
            JSONObject json = new JSONObject(text.text);
            shopPetInfo = new ArrayList();

            for(int i = 0; i < json.list.Count; i++) {
                DataShopPet info = new DataShopPet();
                info.title = getString(json[i], "title");
                // Turns the two characters backslash and n left in the parsed text into real line
                // breaks, so one string can span several lines on screen. The title and icon
                // fields are not converted.
                info.subtitle = getString(json[i], "subtitle").Replace("\\n","\n");
                info.desc = getString(json[i], "desc").Replace("\\n","\n");
                info.icon = getString(json[i], "icon");
                info.special = getBool(json[i], "special");
                info.currency = getInt(json[i], "currency");
                info.price = getInt(json[i], "price");

                shopPetInfo.Add(info);
            }
        }
        return shopPetInfo;
    }

    public ArrayList getShopThemaInfo(){
        if (shopThemaInfo == null) {
            TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/shop_thema");
            JSONObject json = new JSONObject(text.text);
            shopThemaInfo = new ArrayList();

            for(int i = 0; i < json.list.Count; i++) {
                DataShopThema info = new DataShopThema();
                info.title = getString(json[i], "title");
                info.icon = getString(json[i], "icon");
                info.currency = getInt(json[i], "currency");
                info.price = getInt(json[i], "price");

                shopThemaInfo.Add(info);
            }
        }
        return shopThemaInfo;
    }

	/// <summary>
	/// The list position is the class level, so getClassInfo(int) reads entry level directly.
	/// </summary>
	public ArrayList getClassInfo(){
		if (classInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/class");
			JSONObject json = new JSONObject(text.text);
			classInfo = new ArrayList();
			for(int i = 0; i < json.list.Count; i++) {
				DataClassInfo info = new DataClassInfo();
				info.name = getString(json[i], "name");
				info.canTime = getString(json[i], "canTime");
				info.adventureTime = getString(json[i], "adventureTime");
				classInfo.Add(info);
			}
		}
		return classInfo;
	}

	/// <summary>
	/// The level is used as a zero-based list index. Level 0 is the first entry, and any level at
	/// or past the count throws.
	/// </summary>
	public DataClassInfo getClassInfo(int level){
		ArrayList list = getClassInfo();
		return (DataClassInfo)list[level];
	}

	/// <summary>
	/// Nested like the incubator data: buildInfo[category][index] is one DataBuildInfo, with the
	/// category being the outer array position.
	/// </summary>
	public ArrayList getBuildInfo(){
		if (buildInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/build_info");
			JSONObject json = new JSONObject(text.text);
			buildInfo = new ArrayList();
			for(int i = 0; i < json.list.Count; i++) {
				var list = new ArrayList();for(int j = 0; j < json.list[i].list.Count;j++){
					DataBuildInfo info = new DataBuildInfo();
					info.name = getString(json.list[i].list[j], "name");
					info.image = getString(json.list[i].list[j], "image");
					info.icon = getString(json.list[i].list[j], "icon");
					info.appear = getInt(json.list[i].list[j], "appear");
					info.quest_id = getInt(json.list[i].list[j],"quest_id");
					info.price = getInt(json.list[i].list[j], "price");
					info.currency = getInt(json.list[i].list[j],"currency");
					info.info = getString(json.list[i].list[j], "info").Replace("\\n","\n");
					list.Add(info);
				}
				buildInfo.Add(list);
			}
		}
		return buildInfo;
	}

	/// <summary>
	/// Fills the cache first if needed, then indexes by category and then by index. Either index
	/// out of range throws.
	/// </summary>
	public DataBuildInfo getBuildInfo(int category, int index){
		if (buildInfo == null) {
			getBuildInfo();
		}
		ArrayList list = (ArrayList)buildInfo [category];
		return (DataBuildInfo)list [index];
	}

    /// <summary>
    /// Tips are grouped by type, with one inner string list per outer array element. Each call
    /// returns one string picked at random from group type.
    /// </summary>
    public string getTip(int type){
        if (tipInfo == null) {
            TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/tip");
            JSONObject json = new JSONObject(text.text);
            tipInfo = new ArrayList();
            for (int i = 0; i < json.list.Count; i++) {
                var list = new ArrayList();
                for (int j = 0; j < json.list [i].list.Count; j++) {
                    list.Add(json[i].list[j].str);
                }
                tipInfo.Add(list);
            }
        }

        var list02 = (ArrayList)tipInfo[type];
        // Random.Range with int arguments excludes the upper bound, so a group of 3 tips yields 0,
        // 1 or 2. For an empty group it returns 0, and the index then throws.
        int rand = Random.Range(0, list02.Count);
        return (string)list02 [rand];
    }

	/// <summary>
	/// Same shape and random pick as getTip, with one group of lines per character index.
	/// </summary>
	public string getTownTalk(int chIndex){
		if (townTalkInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/town_talk");
			JSONObject json = new JSONObject(text.text);
			townTalkInfo = new ArrayList();
			for (int i = 0; i < json.list.Count; i++) {
				var list = new ArrayList();
				for (int j = 0; j < json.list [i].list.Count; j++) {
					list.Add(json[i].list[j].str);
				}
				townTalkInfo.Add(list);
			}
		}

		var list02 = (ArrayList)townTalkInfo[chIndex];
		int rand = Random.Range(0, list02.Count);
		return (string)list02 [rand];
	}

	/// <summary>
	/// Returns the cached list itself, so a caller that edits it changes what every later call
	/// sees.
	/// </summary>
	public ArrayList getStory(){
		if (storyInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/story");
			JSONObject json = new JSONObject(text.text);
			storyInfo = new ArrayList();
			for(int i = 0; i < json.list.Count;i++){
				DataStory data = new DataStory();
				data.title = getString (json.list [i], "title");
				data.desc = getString (json.list [i], "desc");
				storyInfo.Add (data);
			}
		}
		return storyInfo;
	}

	/// <summary>
	/// One group of greetings per character. The range logic is the same as getTip: a random
	/// element from 0 to Count - 1.
	/// </summary>
	public string getGreeting(int chIndex){
		if (greetingInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/greeting");
			JSONObject json = new JSONObject(text.text);
			greetingInfo = new ArrayList();
			for(int i = 0; i < json.list.Count;i++){
				var list = new ArrayList();
				for(int j = 0 ; j < json.list[i].list.Count;j++){
					list.Add(json.list[i].list[j].str);
				}
				greetingInfo.Add(list);
			}
		}

		var list02 = (ArrayList)greetingInfo[chIndex];
		return (string)list02 [Random.Range (0, list02.Count)];
	}

	/// <summary>
	/// Reparses the file on every call and returns new objects. Changes a caller makes to them do
	/// not carry over to a later call. buildId is the record's position, and isNew and isOpen
	/// always start false.
	/// </summary>
	public ArrayList getBuildStoryInfo(){
		TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/building_story_list");
		JSONObject json = new JSONObject(text.text);
		var list = new ArrayList();
		for(int i = 0; i < json.list.Count;i++){
			DBBuildStory data = new DBBuildStory();
			data.buildId = i;
			data.buildIndex = getInt (json.list [i], "buildIndex");
			data.buildCategory = getInt (json.list [i], "buildCategory");
			data.chIndexOne = getInt (json.list [i], "chIndexOne");
			data.chIndexTwo = getInt (json.list [i], "chIndexTwo");
			data.title = getString (json.list [i], "title");
			data.filename  = getString(json.list [i], "filename");
			data.isNew = false;
			data.isOpen = false;
	
			list.Add (data);
		}
		return list;
	}

	/// <summary>
	/// Three levels deep: result[i][j][k] is a string, with one list of lists per outer element.
	/// Every level must be a JSON array.
	/// </summary>
	public ArrayList getAdventureLog(){
		if (adventureLogInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/trip_ment");
			JSONObject json = new JSONObject(text.text);
			adventureLogInfo = new ArrayList();
			for(int i = 0; i < json.list.Count;i++){
				JSONObject json1 = json[i];
				var list01 = new ArrayList();

				for(int j =0 ; j < json1.list.Count;j++){
					JSONObject json2 = json1[j];
					var list02 = new ArrayList();

					for(int k = 0; k < json2.list.Count;k++){
						list02.Add (json2.list[k].str);
					}
					list01.Add(list02);
				}
				adventureLogInfo.Add(list01);
			}
		}
		return adventureLogInfo;
	}

	/// <summary>
	/// Returns the cached inner list for chIndex by reference. A caller that adds or removes lines
	/// alters the cache for everyone.
	/// </summary>
	public ArrayList getAdventureIng(int chIndex){
		if (adventureIngInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/adventure_ing");
			JSONObject json = new JSONObject(text.text);
			adventureIngInfo = new ArrayList();
			for(int i = 0; i < json.list.Count;i++){
				var list = new ArrayList();
				for(int j = 0 ; j < json.list[i].list.Count;j++){
					list.Add(json.list[i].list[j].str);
				}
				adventureIngInfo.Add(list);
			}
		}
		return (ArrayList)adventureIngInfo [chIndex];
	}

	public ArrayList getAdventureEnd(int chIndex){
		if (adventureEndInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/adventure_end");
			JSONObject json = new JSONObject(text.text);
			adventureEndInfo = new ArrayList();
			for(int i = 0; i < json.list.Count;i++){
				var list = new ArrayList();
				for(int j = 0 ; j < json.list[i].list.Count;j++){
					list.Add(json.list[i].list[j].str);
				}
				adventureEndInfo.Add(list);
			}
		}
		return (ArrayList)adventureEndInfo [chIndex];
	}

	/// <summary>
	/// Like getAdventureIng, but each entry is a TalkData holding a name and a message, both with
	/// literal "\n" sequences turned into line breaks.
	/// </summary>
	public ArrayList getIllustMents(int chIndex){
		if (illustMents == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/illust_ment");
			JSONObject json = new JSONObject(text.text);
			illustMents = new ArrayList();
			for(int i =0 ; i < json.list.Count;i++){
				var list = new ArrayList();
				for(int j = 0; j < json.list[i].list.Count;j++){
					TalkData data = new TalkData();
					data.name = getString (json.list[i].list [j], "name").Replace("\\n","\n");
					data.message = getString (json.list[i].list [j], "message").Replace("\\n","\n");
					list.Add(data);
				}
				illustMents.Add (list);
			}
		}

		return (ArrayList)illustMents [chIndex];
	}

	/// <summary>
	/// The first call parses the whole file whatever index is asked for. Later calls only index the
	/// cache.
	/// </summary>
	public DataQuest getQuestInfo(int index){
		if (questInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/quest");
			JSONObject json = new JSONObject(text.text);
			questInfo = new ArrayList();
			for(int i = 0; i < json.list.Count;i++){
				DataQuest quest = new DataQuest();
				quest.title = getString (json.list[i], "title");
				quest.type = getInt (json.list[i], "type");
				quest.count = getInt (json.list[i], "count");
				quest.reward_currency = getInt (json.list[i], "reward_currency");
				quest.reward_value = getInt (json.list[i], "reward_value");

				JSONObject json2 = getJSONObject(json.list[i], "messages");


				// messages stays unset when the key is absent or holds an empty array. Callers
				// must handle that rather than expect a zero-length array.
				if(json2 != null && json2.list.Count > 0){
					quest.messages = new string[json2.list.Count];
					for(int j = 0; j < json2.list.Count;j++){
						quest.messages[j] = json2.list[j].str;
					}
				}

				questInfo.Add(quest);
			}
		}
		return (DataQuest)questInfo[index];
    }

	/// <summary>
	/// Fills the cache by calling getQuestInfo(0). That call also reads element 0, so an empty
	/// quest file throws here instead of returning 0.
	/// </summary>
	public int getQuestCount(){
		if (questInfo == null) {
			getQuestInfo (0);
		}
		
		return questInfo.Count;
	}


	public ArrayList getDailyQuestInfo(){
		if (dailyQuestInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/daily_quest");
			JSONObject json = new JSONObject(text.text);
			dailyQuestInfo = new ArrayList();
			for(int i = 0 ; i < json.list.Count;i++){
				DataDailyQuest data = new DataDailyQuest();
                data.title = getString(json.list [i], "title");
				data.icon = getString (json.list[i], "icon");
				data.type = getInt (json.list[i], "type");
				data.count = getInt (json.list [i], "count"); 
				data.reward_currency = getInt (json.list [i], "reward_currency");
				data.reward_value = getInt (json.list [i], "reward_value");
				dailyQuestInfo.Add (data);
			}
		}
		return dailyQuestInfo;
	}

	/// <summary>
	/// Goes through the list getter, so the cache is filled on first use. An index out of range
	/// throws.
	/// </summary>
	public DataDailyQuest getDailyQuestInfo(int index){
		return (DataDailyQuest)getDailyQuestInfo() [index];
    }

	/// <summary>
	/// Uses the same DataShopItem type as the gem shop, with price read as a float. inapp_id is not
	/// read here, so it stays unset for gold items.
	/// </summary>
	public ArrayList getShopGoldInfo(){
		if (shopGoldInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/shop_gold");
			JSONObject json = new JSONObject(text.text);
			shopGoldInfo = new ArrayList();

			for(int i = 0; i < json.list.Count;i++){
				DataShopItem data = new DataShopItem();
				data.type = getInt(json.list[i],"type");
				data.bonus_percent = getInt(json.list[i],"bonus_percent");
				data.value = getInt(json.list[i],"value");
				data.price = getFloat(json.list[i],"price");
				data.title = getString(json.list[i],"title");
				data.sub_title = getString(json.list[i],"sub_title");
				data.icon = getString(json.list[i],"icon");
				shopGoldInfo.Add(data);
			}

		}
		return shopGoldInfo;
	}

	public ArrayList getShopGemInfo(){
		if (shopGemInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/shop_gem");
			JSONObject json = new JSONObject(text.text);
			shopGemInfo = new ArrayList();

			for(int i = 0; i < json.list.Count;i++){
				DataShopItem data = new DataShopItem();
				data.type = getInt(json.list[i],"type");
				data.bonus_percent = getInt(json.list[i],"bonus_percent");
				data.value = getInt(json.list[i],"value");
				data.price = getFloat(json.list[i],"price");
				data.title = getString(json.list[i],"title");
				data.sub_title = getString(json.list[i],"sub_title");
				data.icon = getString(json.list[i],"icon");
				// Only gem entries carry inapp_id, which the gold loader never reads.
				data.inapp_id = getString(json.list[i],"inapp_id");
				shopGemInfo.Add(data);
			}
		}
		return shopGemInfo;
	}

	/// <summary>
	/// Each record must contain an "infos" array, since its .list is read without a null check.
	/// infos gets one SkinInfo per element, and an empty array gives a zero-length infos.
	/// </summary>
	public ArrayList getShopSkinInfo(){
		if (shopSkinInfo == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/shop_skin");
			JSONObject json = new JSONObject(text.text);
			shopSkinInfo = new ArrayList();

			for(int i = 0; i < json.list.Count;i++){
				DataShopSkin data = new DataShopSkin();
				data.visible = getBool(json.list[i],"visible");
				data.buy = getBool(json.list[i],"buy");
				JSONObject json2 = getJSONObject(json.list[i], "infos");

				data.infos = new DataShopSkin.SkinInfo[json2.list.Count];
				for(int j = 0; j < json2.list.Count;j++){
					data.infos[j] = new DataShopSkin.SkinInfo();
					data.infos[j].skin_name = getString(json2.list[j],"skin_name");
					data.infos[j].icon = getString(json2.list[j],"icon");
					data.infos[j].title = getString(json2.list[j],"title");
					data.infos[j].isnew = getBool(json2.list[j],"isnew");
					data.infos[j].type = getInt(json2.list[j],"type");
					data.infos[j].value = getFloat(json2.list[j],"value");
					data.infos[j].desc = getString(json2.list[j],"desc");
					data.infos[j].currency = getInt(json2.list[j],"currency");
					data.infos[j].price = getInt(json2.list[j],"price");
				}
				
				shopSkinInfo.Add(data);
			} 

		}
		return shopSkinInfo;
	}

	/// <summary>
	/// The list position is the character index, so entry chIndex holds that character's skins.
	/// </summary>
	public DataShopSkin getShopSkinInfo(int chIndex){
		if (shopSkinInfo == null) {
			getShopSkinInfo();
		}

		return (DataShopSkin)shopSkinInfo [chIndex];
	}

	/// <summary>
	/// A flat list in file order. Each entry's ch_index and skin_index are read as plain ints, and
	/// this class does not check them against the other tables.
	/// </summary>
	public ArrayList getEventReward(){
		if (eventReward == null) {
			TextAsset text = (TextAsset)Resources.Load ("json/" + SceneBase.LANGUAGE_TYPE + "/event_reward");
			JSONObject json = new JSONObject(text.text);
			eventReward = new ArrayList();

			for(int i = 0; i < json.list.Count;i++){
				DataEventReward data = new DataEventReward();
				data.icon = getString(json.list[i],"icon");
				data.title = getString(json.list[i],"title");
				data.desc = getString(json.list[i],"desc");
				data.need_point = getInt(json.list[i],"need_point");
				data.ch_index = getInt(json.list[i],"ch_index");
				data.skin_index = getInt(json.list[i],"skin_index");
				eventReward.Add(data);
			}
		}
		return eventReward;
	}

}
