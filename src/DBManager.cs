/*
 * Wraps the SimpleSQL connection held in simpleSql as the one access point for the game's local
 * tables: the DBCan, DBBuildStory, DBAdventureLog, DBCharecter and DBDailyQuest save rows and the
 * DataChInfo reference rows. initDB must run before the other methods, because it creates the
 * tables, resets DataChInfo, copies character classes once per data version and seeds build
 * stories. Most reads format the caller's integers into SQL text and return new lists. Edited rows
 * reach the database only when passed back to update. insert also tells SceneBase about each
 * stored character.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleSQL;

public class DBManager : Singleton<DBManager> {
    /// <summary>
    /// Every query in this class goes through this connection, so it must be assigned before initDB
    /// or any other call runs, or those calls throw.
    /// </summary>
    public SimpleSQLManager simpleSql;

    /// <summary>
    /// Builds or upgrades the schema at startup. An exception is logged, and a failure part-way
    /// leaves later steps (version bump, story seeding) undone.
    /// </summary>
    public void initDB()
    {
        try
        {
            simpleSql.CreateTable<DBCan>();
            simpleSql.CreateTable<DBBuildStory>();
            simpleSql.CreateTable<DBAdventureLog>();
            simpleSql.CreateTable<DBCharecter>();
            simpleSql.CreateTable<DBDailyQuest>();
            // Only rows are cleared and the table is kept, so DataChInfo starts empty before
            // addChInfoDB runs on each start. The character loop below reads DataChInfo, so this
            // reset must come first. If the table does not exist yet, the failure is only logged
            // and CreateTable on the next line makes it.
            deleteTable("DataChInfo");
            simpleSql.CreateTable<DataChInfo>();
            JsonDataManager.Instance.addChInfoDB();
            // This is the current data version, and the class copy below runs only when the stored
            // version is lower. For example, a stored 1 triggers the copy and is raised to 2, and
            // the next start reads 2 and skips it. Raising this number reruns the copy on existing
            // saves.
            int dataVersion = 2;
            if (dataVersion > UserInfoManager.Instance.getDBVersion())
            {
                List<DBCharecter> chInfoList = new List<DBCharecter>(from row in simpleSql.Table<DBCharecter>() select row);
                foreach (DBCharecter dbCharecter in chInfoList)
                {
                    // getChInfo returns null when chIndex has no DataChInfo row; that character
                    // keeps its class.
                    DataChInfo data = DBManager.Instance.getChInfo(dbCharecter.chIndex);
                    if (data == null) continue;
                    dbCharecter.chClass = data.chclass;
                    update(dbCharecter);
                }
            }
            // This runs whether or not the copy ran, so fresh installs also store 2. If the loop
            // throws, this line is skipped and the copy is tried again on the next start.
            UserInfoManager.Instance.setDBVersion(dataVersion);

            List<DBBuildStory> buildStory = new List<DBBuildStory>(from row in simpleSql.Table<DBBuildStory>() select row);
            // Seeding only an empty table keeps existing story rows, and the flags set on them,
            // from being overwritten or duplicated on later starts.
            if (buildStory.Count() == 0)
            {
                ArrayList jsonArrayList = JsonDataManager.Instance.getBuildStoryInfo();
                for (int i = 0; i < jsonArrayList.Count; i++)
                {
                    // Each element is cast to DBBuildStory. An element of another type throws
                    // InvalidCastException, which lands in the catch below and stops seeding
                    // part-way.
                    DBManager.Instance.insert((DBBuildStory)jsonArrayList[i]);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    #region 공통
    public void insert(object item)
    {
        // The type match is exact, so only DBCharecter rows, not subclasses, reach the scene
        // callback.
        if (item.GetType().Equals(typeof(DBCharecter)))
        {
            int index = simpleSql.Insert(item);
            // A result of -1 is treated as a failed insert, so SceneBase hears about the character
            // only when the returned value is anything else.
            if (index != -1)
            {
                SceneBase.Instance.newCharecter((DBCharecter)item);
            }
        }
        else
        {
            simpleSql.Insert(item);
        }
    }

    public void update(object item)
    {
        // Writes back the row that matches the object's key. initDB's class copy uses it, as do
        // callers saving edited rows.
        simpleSql.UpdateTable(item);
    }

    /// <summary>
    /// 삭제
    /// </summary>
    public void deleteCan(DBCan can)
    {
        simpleSql.Delete<DBCan>(can);
    }

    public void deleteTable(string tableName)
    {
        try
        {
            // Removes every row but keeps the table. Embedded double quotes are doubled so the
            // name stays one quoted SQLite identifier; for example, a"b becomes "a""b".
            simpleSql.Execute(string.Format("DELETE FROM \"{0}\"", tableName.Replace("\"", "\"\"")));
        }
        catch
        {
            // The exception detail is dropped, only this message reaches the log, and the caller
            // carries on as if the delete had run.
            Debug.LogError("deleteTable failed!");
        }
    }

    public void deleteAdventureLog(int chIndex)
    {
        // chIndex is passed as a bound parameter here rather than formatted into the text.
        simpleSql.Execute("DELETE FROM DBAdventureLog WHERE chIndex = ?", chIndex);
    }

    #endregion

    #region 모험 기록

    public List<DBAdventureLog> selectAdventureLog(int chIndex)
    {
        // Returns at most 150 rows, lowest logIndex first. Logs beyond that stay in the table but
        // are not returned.
        return simpleSql.Query<DBAdventureLog>(
            "SELECT * FROM DBAdventureLog " +
                string.Format("WHERE chIndex = {0:D} ", chIndex) +
                    "ORDER BY logIndex LIMIT 150");
    }

    #endregion

    #region 일일퀘스트 정보
    public List<DBDailyQuest> selectDailyQuest()
    {
        return new List<DBDailyQuest>(from row in simpleSql.Table<DBDailyQuest>() select row);
    }

    public DBDailyQuest selectDailyQuest(int questIndex)
    {
        bool success;
        // success is false when no row matches, so callers get null rather than a default record
        // and must check for it.
        DBDailyQuest record = simpleSql.QueryFirstRecord<DBDailyQuest>(out success, "SELECT * FROM DBDailyQuest WHERE questIndex == " + questIndex);
        if (success)
        {
            return record;
        }
        return null;
    }

    #endregion

    #region 항아리 정보

    /// <summary>
    /// 항아리 리스트 가져오기
    /// </summary>
    public List<DBCan> selectCans()
    {
        return new List<DBCan>(from row in simpleSql.Table<DBCan>() select row);
    }

    #endregion

    #region 캐릭터 정보

    /// <summary>
    /// 모든 캐릭터 리스트 가져오기
    /// </summary>
    public List<DBCharecter> selectCharecters()
    {
        return new List<DBCharecter>(from row in simpleSql.Table<DBCharecter>() select row);
    }

    public int getIllustOpenCount(int classNum, int level)
    {
        // Every matching row is loaded only to be counted. For example, classNum 3 and level 10
        // counts characters of class 3 at level 10 or higher.
        return simpleSql.Query<DBCharecter>(
            "SELECT * FROM DBCharecter " +
            string.Format("WHERE chClass = {0} AND level >= {1}", classNum, level)).Count;
    }

    /// <summary>
    /// 마을 개방하기용
    /// </summary>
    /// <returns></returns>
    public List<DBCharecter> selectCharectersForTown()
    {
        // Only characters whose status is 0 are returned.
        return simpleSql.Query<DBCharecter>("SELECT * FROM DBCharecter WHERE status = 0 ");
    }

    public List<DBCharecter> selectCharectersForAdventure()
    {
        // Returns all characters, highest status first, then grouped by class, with index order
        // inside each class.
        return simpleSql.Query<DBCharecter>(
            "SELECT * FROM DBCharecter " +
            "ORDER BY status DESC, chClass, chIndex");
    }

    /// <summary>
    /// 진행중 캐릭터 불러오기
    /// </summary>
    /// <returns></returns>
    public List<DBCharecter> selectCharectersForAdventureIng()
    {
        // Matches characters in the ING or QUICK state. The next method pairs ING with END
        // instead.
        return simpleSql.Query<DBCharecter>(
            "SELECT * FROM DBCharecter " +
                string.Format("WHERE status = {0:D} OR status = {1:D}",
                    Integers.CH_ADVENTURE_ING,
                    Integers.CH_ADVENTURE_QUICK));
    }

    /// <summary>
    /// 진행중 캐릭터 불러오기 : 끝난것만
    /// </summary>
    /// <returns></returns>
    public List<DBCharecter> selectCharectersForAdventureIngEnd()
    {
        // Matches characters whose status is ING or END.
        return simpleSql.Query<DBCharecter>(
            "SELECT * FROM DBCharecter " +
            string.Format("WHERE status = {0:D} OR status = {1:D} ",
                Integers.CH_ADVENTURE_ING,
                Integers.CH_ADVENTURE_END));
    }


    /// <summary>
    /// 캐릭터를 찾는다.
    /// </summary>
    /// <returns>The charecters.</returns>
    public DBCharecter selectCharecter(int index)
    {
        bool success;
        // Returns null when no character has this index, as selectDailyQuest does for quests.
        DBCharecter record = simpleSql.QueryFirstRecord<DBCharecter>(out success, "SELECT * FROM DBCharecter WHERE chIndex == " + index);
        if (success)
        {
            return record;
        }
        return null;
    }
    #endregion

    #region 스토리 정보

    public List<DBBuildStory> selectBuildStory(int buildIndex, int buildCategory)
    {
        // Returns the story rows of one building in one category, with no set order.
        return simpleSql.Query<DBBuildStory>(
            "SELECT * FROM DBBuildStory " +
            string.Format("WHERE buildIndex = {0:D} " +
                            "AND buildCategory = {1:D} ",
                            buildIndex,
                            buildCategory));
    }

    /// <summary>
    /// 스토리_캐릭터가 보유한 스토리 가져오기
    /// </summary>
    public List<DBBuildStory> findNewStory(int chIndex)
    {
        // Matches a character in either story slot, but only rows whose isOpen is 0.
        return simpleSql.Query<DBBuildStory>(
            "SELECT * FROM DBBuildStory " +
            string.Format("WHERE (chIndexOne = {0:D} OR chIndexTwo = {0:D}) AND isOpen = 0 ",
                            chIndex));
    }

    /// <summary>
    /// 스토리_ new 건물 DB 찾기
    /// </summary>
    public List<DBBuildStory> findNewBuild(int buildIndex)
    {
        // Returns only this building's rows whose isNew is 1.
        return simpleSql.Query<DBBuildStory>(
            "SELECT * FROM DBBuildStory " +
            string.Format("WHERE buildIndex = {0:D} AND isNew = 1",
                            buildIndex));
    }
    #endregion
    /// <summary>
    /// 항아리 확장가능체크
    /// </summary>
    /// <returns><c>true</c> if this instance is more incubator; otherwise, <c>false</c>.</returns>
    public bool isMoreIncubator()
    {
        // The number of cans allowed is the upgrade level plus one. For example, level 2 allows 3,
        // so with 3 cans the result is false and with 2 it is true.
        int upgradeLevel = UserInfoManager.Instance.getIncubatorUpgrade(Integers.INCUBATOR_SIZEUP) + 1;
        if (upgradeLevel <= selectCans().Count)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 보상 받지 않은 완료 일일퀘스트 체크
    /// </summary>
    /// <returns><c>true</c> if a completed daily quest is not yet rewarded; otherwise, <c>false</c>.</returns>
    public bool isCompleteDailyQuest()
    {
        // Any quest that is complete but not rewarded makes the result true. Every matching row is
        // loaded, though only the count is used.
        List<DBDailyQuest> questList = simpleSql.Query<DBDailyQuest>(
            "SELECT * FROM DBDailyQuest WHERE isComplete = 1 AND isReward = 0");

        if (questList.Count > 0)
        {
            return true;
        }

        return false;
    }

    #region dynamic data
    public List<DataChInfo> getChInfos(int chType, bool isClass = false)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append("SELECT * FROM DataChInfo");
        // Only the NORMAL and EVENT types add a filter. Any other chType leaves out the WHERE
        // clause and returns every DataChInfo row.
        switch (chType)
        {
            case Integers.CHTYPE_NORMAL:
                sb.Append( string.Format(" WHERE ch_type = {0:D}", chType));
                break;
            case Integers.CHTYPE_EVENT:
                sb.Append(string.Format(" WHERE ch_type = {0:D}", chType));
                break;
        }
        // Without isClass, rows come in whatever order SQLite returns them.
        if( isClass == true )
        {
            sb.Append(" ORDER BY chclass ASC");
        }

        return simpleSql.Query<DataChInfo>(sb.ToString());
    }

    public List<DataChInfo> getChInfosForGroup(int groupId, bool isClass = false)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append("SELECT * FROM DataChInfo");
        // Returns every row of the group, whatever its type.
        sb.Append( string.Format(" WHERE group_id = {0:D}", groupId) );
        if( isClass == true )
        {
            sb.Append(" ORDER BY chclass ASC");
        }

        return simpleSql.Query<DataChInfo>(sb.ToString());
    }

    public List<DataChInfo> getChInfosForGroup(int groupId, int chClass, bool isClass = false)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append("SELECT * FROM DataChInfo");
        // Filters on both group and class.
        sb.Append( string.Format(" WHERE group_id = {0:D} AND chclass = {1:D}", groupId, chClass) );
        if( isClass == true )
        {
            sb.Append(" ORDER BY chclass ASC");
        }

        return simpleSql.Query<DataChInfo>(sb.ToString());
    }

    public List<DataChInfo> getChInfosForClass(int chType, int chClass)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sb.Append("SELECT * FROM DataChInfo");
        switch (chType)
        {
            case Integers.CHTYPE_NORMAL:
                sb.Append(string.Format(" WHERE ch_type = {0:D} AND chclass = {1:D}", chType, chClass));
                break;
            case Integers.CHTYPE_EVENT:
                sb.Append(string.Format(" WHERE ch_type = {0:D} AND chclass = {1:D}", chType, chClass));
                break;
            // For any other chType the type filter is dropped, and this class is returned across
            // all types.
            default:
                sb.Append(string.Format(" WHERE chclass = {0:D}", chClass));
                break;
        }

        return simpleSql.Query<DataChInfo>(sb.ToString());
    }

    public DataChInfo getChInfo(int chIndex)
    {
        bool success;
        // initDB's class copy uses this and skips any character for which it returns null.
        DataChInfo record = simpleSql.QueryFirstRecord<DataChInfo>(out success, "SELECT * FROM DataChInfo WHERE chIndex == " + chIndex);
        if (success)
        {
            return record;
        }
        return null;
    }
    #endregion
}
