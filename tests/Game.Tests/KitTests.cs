/*
 * Exercises the ad and social kit under the ZALDATO namespace through the Loading, Menu and Demo
 * scenes, with calls to the ad server, Facebook and the ad networks logged to Out. The tests check
 * the lists fetched on start, behaviour offline, the timed rotation of house ads, remote config
 * reaching listeners and the level tables, ad callbacks and bonuses, impressions and clicks, the
 * Facebook leaderboard, the message flag and the Demo dropdown. Steps such as choose DemoEx n pick
 * a Demo dropdown entry, and waits are in simulated seconds.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZALDATO;

public class KitTests : World
{
    [Fact]
    public void KitStartLoadsTheAdListsAndTheDeviceId()
    {
        Play("scene Loading");
        // The game id is set before the platform switch starts the kit, so it ends up in the ads
        // URL as apps/92/ads.
        Find<ZALDATOInitAds>("ZALDATOInitAds").GameID = "92";
        Play("platform Android", "wait 0.2");
        Assert.NotNull(ZALDATOScripts.THIS);
        Assert.Equal("http://sdk.adserver.example/api/v2/apps/92/ads", ZALDATOData.zaldatoGetAds);
        Assert.Equal(new[] { 201, 202 }, ZALDATOData.lstBanner.Select(i => i.id));
        Assert.Equal(new[] { 401, 402 }, ZALDATOData.lstInter.Select(i => i.id));
        Assert.Equal(new[] { 1601, 1602 }, ZALDATOData.lstIcon.Select(i => i.id));
        Assert.Equal(new[] { "More Game One", "More Game Two", "More Game Three" }, ZALDATOData.lstMoreGame.Select(i => i.title));
        Assert.Equal("com.example.blocks", ZALDATOData.GamePackage);
        Assert.Equal("356938035643809", ZALDATOData.deviceID);
    }

    [Fact]
    public void OfflineTheKitStopsAndHouseAdsHide()
    {
        // Offline every request fails, so the kit logs the connection error and leaves its lists
        // null.
        Play("network off", "wait 0.1");
        Assert.Contains("Cannot connect to Server, pls try again", Out);
        Assert.Null(ZALDATOData.lstBanner);
        Assert.Null(ZALDATOData.lstIcon);
        // The Demo scene loads its lists online; the banner requested after going offline fails to
        // download and stays hidden.
        Play("network on", "scene Demo", "wait 0.1", "network off", "choose DemoEx 12", "wait 0.1");
        Assert.False(Find("gBanner").activeSelf);
    }

    [Fact]
    public void HouseAdIndexesRotateAndWrapOnTheirDelays()
    {
        // Both lists hold two entries, so each step of an index flips it between 0 and 1: the
        // banner index is 1 by 9.9 s, between 9.9 s and 10.1 s it wraps to 0 while the
        // interstitial moves to 1, and by 20.1 s both have stepped again.
        Play("wait 9.9");
        Assert.Equal((1, 0), (ZALDATOData.indexBanner, ZALDATOData.indexInter));
        Play("wait 0.2");
        Assert.Equal((0, 1), (ZALDATOData.indexBanner, ZALDATOData.indexInter));
        Play("wait 10");
        Assert.Equal((1, 0), (ZALDATOData.indexBanner, ZALDATOData.indexInter));
    }

    [Fact]
    public void RemoteConfigIsStoredAndHandedToTheListeners()
    {
        // appConfig holds the config file's text unchanged, and each listener receives its key
        // with its value, adsPos and levels here.
        Play("scene Demo", "wait 0.1");
        Assert.True(ZALDATOData.isConfigLoaded);
        Assert.Equal(Stubs.Data.Read("AdServer/config.json"), ZALDATOData.appConfig);
        Assert.Contains("---ZALDATO Earn---: adsPos vs down", Out);
        Assert.Contains("---ZALDATO Earn---: levels vs {\"time\":{\"level1\":\"0.9\"", Out);
    }

    [Fact]
    public void RemoteConfigReachesTheLevelTables()
    {
        // Re-activating ParsingLevel rebuilds its tables from the loaded config: 0.9 for level 1's
        // time, and 21000 where the splash test sees 25000.
        Play("wait 0.1", "deactivate ParsingLevel", "activate ParsingLevel");
        Assert.Equal(0.9f, ParsingLevel.dicTime[1]);
        Assert.Equal(21000, ParsingLevel.dicScore[10]);
    }

    [Fact]
    public void NetworkAdsReportLoadFailuresAndPayBonuses()
    {
        Play("scene Demo");
        var events = new List<string>();
        // Every load failure and bonus is recorded in order, so the final list shows the sequence
        // of failures and payouts.
        ZALDATOScripts.THIS.OnZALDATOAdsLoadFailHandler += (type, mess) => events.Add(type + ": " + mess);
        ZALDATOScripts.THIS.OnZALDATOBonusHandler += () => events.Add("bonus");
        // Before the ads start, no video is loaded.
        ZALDATOScripts.THIS.ShowVideoReward();
        Assert.Equal("Admob video not loaded", ZALDATOKeyID.textDisplay);
        Play("wait 0.1");
        // An interstitial that never loads makes each ShowInterstitial report a failure and show
        // the Audience interstitial instead, so two calls give two of each.
        AdmobAds.instance_.interstitial = new GoogleMobileAds.Api.InterstitialAd("unloaded");
        ZALDATOScripts.THIS.ShowInterstitial();
        Play("wait 0.02");
        ZALDATOScripts.THIS.ShowInterstitial();
        Assert.Equal(2, Out.Split("[audience] interstitial FB_INTERSTITIAL_PLACEMENT_ID shown").Length - 1);
        // Two rewarded videos and then one Unity video each pay a bonus, three in all.
        ZALDATOScripts.THIS.ShowVideoReward();
        ZALDATOScripts.THIS.ShowVideoReward();
        Assert.Equal(2, Out.Split("[admob] rewarded video shown").Length - 1);
        Assert.Equal("Bonus paid", ZALDATOKeyID.textDisplay);
        ZALDATOScripts.THIS.ShowUnityVideo();
        Assert.Equal(new[] { "VIDEO: Admob video not loaded", "INTERSTITIAL: Admob interstitial not loaded",
            "INTERSTITIAL: Admob interstitial not loaded", "bonus", "bonus", "bonus" }, events);
        Assert.Contains("User rewarded with: 10 ---- coins", AdmobAds.instance_.txtDisplay.text);
    }

    [Fact]
    public void HouseAdsShowReportClicksAndClose()
    {
        // Choice 11 opens the more-games list, with three ids, one child each, and an impression
        // whose adIds list is empty.
        Play("scene Demo", "wait 0.1", "choose DemoEx 11", "wait 0.1");
        Assert.Equal(new[] { 3201, 3202, 3203 }, ZALDATOData.lstMoreGameID);
        Assert.Equal(3, Find("MoreGameController").transform.childCount);
        Assert.Contains("[adserver] impression {\"adIds\":[]}", Out);
        Play("press CanvasMoreGame CloseMoreGame", "choose DemoEx 12", "wait 0.1");
        var banner = (RectTransform)Find("gBanner").transform;
        // The banner is 728 by 90 with its centre at y 45, half its height, and shows 202, the
        // second banner of the list.
        Assert.Equal((728f, 90f, 45f), (banner.sizeDelta.x, banner.sizeDelta.y, banner.position.y));
        Assert.Equal(202, banner.GetComponent<GameItem>().id);
        // A slot shown again loads anew and destroys the texture of its last load.
        var shown = banner.GetComponent<Image>().sprite.texture;
        Play("choose DemoEx 13", "choose DemoEx 12", "wait 0.1");
        Assert.True(shown == null && banner.GetComponent<Image>().sprite.texture != null);
        Play("choose DemoEx 14", "wait 0.1");
        // Choice 14 shows the house interstitial, whose image is 1280 high, with its close button.
        var house = Find<Image>("GameItem").sprite.texture;
        Assert.Equal(1280, house.height);
        Assert.True(Find("closeButton").activeSelf);
        Play("press GameItem OpenURL", "press CanvasMoreGame CloseInterstitial");
        // Opening the item reports a click for interstitial 401 with the package name and opens
        // its store page; closing hides the canvas.
        Assert.Contains("[adserver] click {\"adIds\":[401]} pn=com.example.blocks", Out);
        Assert.Contains("[OpenURL] https://play.example/store/apps/details?id=com.example.game401", Out);
        Assert.False(Find("CanvasMoreGame").activeSelf);
        // Showing it again reloads the image and destroys the texture of the last load.
        Play("choose DemoEx 14", "wait 0.1");
        Assert.True(house == null && Find<Image>("GameItem").sprite.texture != null);
    }

    [Fact]
    public void IconSlotsWrapPastTheListWithOneImpression()
    {
        // The menu's icons start before the kit has loaded the icon list.
        Play("scene Loading", "wait 0.02", "scene Menu");
        var icons = Find<IconGameController>("IconGameController");
        // Adds four copies of the first icon, seven slots in all, more than the two icons in the
        // list.
        icons.icons = icons.icons.Concat(Enumerable.Range(0, 4).Select(i => Object.Instantiate(icons.icons[0]))).ToArray();
        Play("wait 0.2");
        // Slots take the icons in turn and wrap, 0, 1, 0, 1, and so on, and a single impression
        // lists all seven ids in slot order.
        Assert.Equal(new[] { 0, 1, 0, 1, 0, 1, 0 }, icons.icons.Select(i => i.GetComponent<GameItem>().indexIcon));
        Assert.All(icons.icons, i => Assert.Equal(128, i.GetComponent<Image>().sprite.texture.width));
        Assert.Single(Out.Split("[adserver] impression").Skip(1));
        Assert.Contains("[adserver] impression {\"adIds\":[1601,1602,1601,1602,1601,1602,1601]}", Out);
        var shown = icons.icons[0].GetComponent<Image>().sprite.texture;
        // Switching a slot off and on reloads it and destroys its last texture.
        icons.icons[0].SetActive(false);
        icons.icons[0].SetActive(true);
        Play("wait 0.1");
        Assert.True(shown == null && icons.icons[0].GetComponent<Image>().sprite.texture != null);
    }

    [Fact]
    public void FacebookLoginSharingAndAds()
    {
        // Choice 4 logs in as user 1001 with a 120-wide picture and three known ids, and reports
        // the login to the ad server with id and token.
        Play("scene Demo", "wait 0.1", "choose DemoEx 4", "wait 0.1");
        Assert.Equal("1001", FBLogin.fbUserID);
        Assert.Equal(120, FBLogin.fbUserTexture.width);
        Assert.Equal(3, FBLogin.dicFBID.Count);
        Assert.Contains("[adserver] impression {\"fbId\":\"1001\",\"token\":\"token-1001\"}", Out);
        IMOFB.THIS.ShareScreen();
        Play("wait 0.1", "choose DemoEx 7", "choose DemoEx 8");
        Assert.Matches(@"\[facebook\] POST me/photos \(\d+ bytes\) -> \{""id"":""photo-\d+""\}", Out);
        // The Audience views are named by their type and placement id.
        Assert.Equal("AdView FB_BANNER_PLACEMENT_ID", ZALDATOScripts.THIS.fbAdView.ToString());
        Assert.Equal("InterstitialAd FB_INTERSTITIAL_PLACEMENT_ID", ZALDATOScripts.THIS.fbInterstitialAd.ToString());
        FBLogin.GetInstace().CallFBLogOut();
        Assert.False(FB.IsLoggedIn);
    }

    [Fact]
    public void PostedScoreBuildsTheLeaderboardWithMedalsAndAvatars()
    {
        Play("scene Demo", "wait 0.1", "choose DemoEx 4");
        int posted = 0;
        // PostScore calls back once, and the log shows the granted permissions including
        // publish_actions.
        FBLogin.PostScore(1500, () => posted++);
        Assert.Equal(1, posted);
        Assert.Contains("Granted Permissions: public_profile,user_friends,publish_actions", Out);
        var rows = FBLogin.FriendHightScore.lstPlayerScore;
        // Rows are sorted by score, highest first, with the player's own row among friends at
        // 1500; a friend row takes its picture URL from dicFBID, the player's row the player's
        // picture, and a row with no known id an empty URL.
        Assert.Equal(new[] { "Ben Friend", "Ann Player", "Cat Friend", "Eve Stranger" }, rows.Select(r => r.name));
        Assert.Equal(new[] { 2400, 1500, 900, 300 }, rows.Select(r => r.score));
        Assert.Equal(new[] { FBLogin.dicFBID["1002"], FBLogin.playerImageUrl, FBLogin.dicFBID["1003"], "" }, rows.Select(r => r.url));
        Play("activate FBLeaderBoard", "wait 0.1");
        var board = Find("FBLeaderBoard").transform;
        // The first three rows get gold, silver and bronze sprites with their rank text hidden;
        // the fourth gets the plain sprite and shows rank 4.
        Assert.Equal(new[] { "gold", "silver", "bronze", "plain" }, Enumerable.Range(0, 4).Select(i => board.GetChild(i).GetComponent<Image>().sprite.name));
        Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => board.GetChild(i).GetChild(3).gameObject.activeSelf));
        Assert.Equal("4", board.GetChild(3).GetChild(3).GetComponent<Text>().text);
        // Each avatar whole, the failed download's placeholder too.
        Assert.Equal(new[] { 128f, 120f, 128f, 8f }, Enumerable.Range(0, 4).Select(i => board.GetChild(i).GetChild(0).GetComponent<Image>().sprite.rect.width));
    }

    [Fact]
    public void MessageFlagDecodingLookupAndVersionOnAndroid()
    {
        // Each call logs its result as "=> value": the message flag is True, the stored data reads
        // back as hello, and after ReadMessage the flag is False; the raw URL decodes %20 to a
        // space and %2F to a slash.
        Play("call ZALDATO.ZALDATOData.AddMessage", "call ZALDATO.ZALDATOData.SetDataValue hello", "call ZALDATO.ZALDATOData.HaveMessage",
            "call ZALDATO.ZALDATOData.GetMessageData", "call ZALDATO.ZALDATOData.ReadMessage", "call ZALDATO.ZALDATOData.HaveMessage",
            "call ZALDATO.ZALDATOData.GetURLFromRAW a%20b%2Fc%20d", "platform Android",
            "call ZALDATO.ZALDATOData.GetVersionCode", "call ZALDATO.ZALDATOData.GetVersionName");
        Assert.True(Out.IndexOf("=> True") < Out.IndexOf("=> hello") && Out.IndexOf("=> hello") < Out.IndexOf("=> False"));
        Assert.Equal((18, ""), (PlayerPrefs.GetInt("MessageReceived"), ZALDATOData.GetMessageData()));
        Assert.Contains("=> a b/c d\n", Out);
        // On Android the version code and name come out as 12 and 1.2.0.
        Assert.Contains("=> 12\n=> 1.2.0\n", Out);
        // GetStringFromText returns what follows "=" on the line whose key matches, "b=2" giving
        // "2".
        Assert.Equal("2", ZALDATOData.GetStringFromText(new[] { "a=1", "b=2" }, "b"));
    }

    [Fact]
    public void DemoScreenRunsEachDropdownActionAndShowsTheStatus()
    {
        Play("scene Demo", "wait 0.1");
        // Each mark is text expected in the output of the dropdown choice with its index; a null
        // mark checks nothing there, since every string contains the empty one.
        string[] marks = { "[firebase] view_item", "Hidebanner", "[admob] interstitial shown", "[admob] rewarded video shown",
            "[facebook] logged in", "[facebook] feed share", "[facebook] app invite", "[admob] banner shown", "[admob] interstitial shown",
            "[facebook] event fb_mobile_activate_app", "[unityads] rewardedVideo shown", "[adserver] impression", null, null, null };
        for (int i = 0; i < marks.Length; i++)
        {
            // Only the output of this step counts, taken from the length before it.
            int before = Out.Length;
            Play("choose DemoEx " + i, "wait 0.1");
            Assert.Contains(marks[i] ?? "", Out.Substring(before));
            Assert.Equal(ZALDATOKeyID.textDisplay, Find<DemoEx>("DemoEx").txtDisplay.text);
            // Choices 12 to 14 are checked by the banner instead: shown after 12, hidden after 13
            // and 14.
            if (i >= 12) Assert.Equal(i == 12, Find("gBanner").activeSelf);
        }
        // The last choice, 14, leaves the house interstitial status on display.
        Assert.Equal("House interstitial shown", Find<DemoEx>("DemoEx").txtDisplay.text);
        Play("press DemoEx CallNextScene", "wait 0.1");
        Assert.Equal("Menu", Application.loadedLevelName);
    }
}
