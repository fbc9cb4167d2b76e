using System;
using System.IO;
using UnityEngine;
using Xunit;

// The data under src/Resources: every JSON table loads through JsonDataManager in both languages,
// and a talk script reads through XmlParser.
public class DataTests
{
	static void StartFresh(string language)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N")));
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
		Player.Start();
	}

	[Theory]
	[InlineData("English", "EN")]
	[InlineData("ChineseTraditional", "TW")]
	public void EveryTableLoads(string systemLanguage, string lang)
	{
		try
		{
			StartFresh(systemLanguage);
			SceneBase.LANGUAGE_TYPE = lang;
			JsonDataManager data = Singleton<JsonDataManager>.Instance;

			Singleton<DBManager>.Instance.initDB();
			Assert.Equal(24, Singleton<DBManager>.Instance.getChInfos(-1).Count);
			Assert.Equal(5, data.getIncubatorInfo().Count);
			Assert.NotEmpty(data.getShopCanInfo());
			Assert.NotEmpty(data.getShopPetInfo());
			Assert.NotEmpty(data.getShopThemaInfo());
			Assert.Equal(5, data.getClassInfo().Count);
			Assert.Equal(TimeSpan.FromMinutes(1), TimeSpan.Parse(data.getClassInfo(0).canTime));
			Assert.Equal(8, data.getBuildInfo().Count);
			Assert.NotEmpty(data.getBuildStoryInfo());
			Assert.NotEmpty(data.getStory());
			Assert.NotEmpty(data.getAdventureLog());
			Assert.NotEmpty(data.getShopGoldInfo());
			Assert.NotEmpty(data.getShopGemInfo());
			Assert.NotEmpty(data.getEventReward());
			Assert.NotEmpty(data.getDailyQuestInfo());
			Assert.True(data.getQuestCount() > 0);
			for (int i = 0; i < 12; i++)
			{
				Assert.False(string.IsNullOrEmpty(data.getTip(i)));
			}
			for (int ch = 0; ch < 24; ch++)
			{
				Assert.False(string.IsNullOrEmpty(data.getTownTalk(ch)));
				Assert.False(string.IsNullOrEmpty(data.getGreeting(ch)));
				Assert.NotEmpty(data.getAdventureIng(ch));
				Assert.NotEmpty(data.getAdventureEnd(ch));
				Assert.NotEmpty(data.getIllustMents(ch));
				Assert.NotEmpty(data.getShopSkinInfo(ch).infos);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
		}
	}

	[Fact]
	public void FirstEpisodeReadsIntoTalkData()
	{
		StartFresh("English");

		var talk = XmlParser.Read<TalkData>("Xml/EN/ch1_1", false, false);

		Assert.Equal(0, talk[0].type);
		Assert.Equal("Character 1", talk[0].name);
		Assert.NotNull(talk[0].message);
		Assert.Null(talk[0].ch_left_sprite);
		TalkData choice = talk.Find(t => t.type == 4);
		Assert.Equal(2, choice.select_message.Split(new string[] { SceneTalk.TOKEN }, StringSplitOptions.None).Length);
		Assert.Contains(talk, t => t.tag == 2);
	}
}
