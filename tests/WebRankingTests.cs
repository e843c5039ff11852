using System;
using UnityEngine;
using Xunit;

/// <summary>The ranking window, the quick-collecting rank and the lottery history, read with WWW
/// from the lobby stand-in's pages.</summary>
public class WebRankingTests
{
    // The ranking window (1008) lists yesterday's handsel wins (the best one apart), today's with
    // the jackpot won in the session, and the player's own, five, eight and five rows to a page,
    // and its arrows page through them.
    [Fact]
    public void RankingWindowListsAndPagesTheLobbysRecords()
    {
        Isolated.Run(() =>
        {
            try
            {
                Lobby lobby = ServerTable.play();
                Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", lobby.web.proxyAddress);
                GameplayWheelTests.bonusGamePrefabs();
                int gold = lobby.localUser.gold;
                lobby.server.Spin(3, 0);
                TestScene.StepUntil(() => GameObject.Find("Image Button (startBtn)") != null, 900);
                UICamera.Click(GameObject.Find("Image Button (startBtn)"));
                // The spin and the start button raise the local gold; that gain is later expected
                // in the first row of today's second page.
                TestScene.StepUntil(() => lobby.localUser.gold > gold, 3000);
                // Eight in the morning yesterday plus i minutes keeps all eleven records on the
                // previous day at distinct times.
                DateTime yesterday = DateTime.Today.AddDays(-1).AddHours(8);
                for (int i = 0; i < 11; i++)
                {
                    // Amounts 1000 to 1010, spread over the first three users by i % 3.
                    lobby.web.handselWins.Add(new LobbyWeb.Record(lobby.users[i % 3].userId, yesterday.AddMinutes(i), "彩金", 1000 + i, 0));
                }
                // A far larger win for the second user, which the window shows apart as the best,
                // under FirstName.
                lobby.web.handselWins.Add(new LobbyWeb.Record(lobby.users[1].userId, yesterday, "彩金", 999999, 0));
                for (int i = 0; i < 8; i++)
                {
                    // Eight wins today for the local player, 500 to 507, a second apart.
                    lobby.web.handselWins.Add(new LobbyWeb.Record(lobby.localUser.userId, DateTime.Today.AddSeconds(i), "彩金", 500 + i, 0));
                }

                UICamera.Click(GameObject.Find("Image Button (Ranking)"));
                Transform window = null;
                TestScene.StepUntil(() => (window = find("RankingFunction/TopWindow(plane)")) != null
                    && window.Find("rankingWindow(window)/yesterdayRankingDetail(Plane)/Page(1)") != null, 5000);
                Transform rank = window.Find("rankingWindow(window)");
                Transform book = rank.Find("yesterdayRankingDetail(Plane)");
                Assert.Equal(lobby.users[1].nickName, label(book, "FirstName(Lable)"));
                Assert.Equal("1/3", label(book, "Pagination(Label)"));
                Assert.True(book.Find("Page(1)").gameObject.activeSelf);
                Assert.Equal(5, book.Find("Page(1)").childCount - 2);   // the two medals
                // Row 0 is ranked 2 because rank 1 is the best win, shown apart.
                Assert.Equal("2", label(book, "Page(1)/indexRow(0)/rank(Label)"));
                Assert.Equal("30000", label(book, "Page(1)/indexRow(0)/indexCel(1)"));

                // Three right clicks from page one of three: expecting 3/3 afterwards shows that
                // paging stops at the last page.
                UICamera.Click(rank.Find("btnRight").gameObject);
                UICamera.Click(rank.Find("btnRight").gameObject);
                UICamera.Click(rank.Find("btnRight").gameObject);
                Engine.Step();
                Assert.Equal("3/3", label(book, "Pagination(Label)"));
                Assert.False(book.Find("Page(1)").gameObject.activeSelf);
                Assert.True(book.Find("Page(3)").gameObject.activeSelf);
                Assert.Equal(4, book.Find("Page(3)").childCount);

                // Switches to today's notes, which replace the ranking window, as the two asserts
                // below check.
                UICamera.Click(rank.Find("btnRewardDetail").gameObject);
                Engine.Step();
                Transform today = window.Find("todayNoteWindow(window)/todayDetail(Plane)");
                Assert.True(today.parent.gameObject.activeSelf);
                Assert.False(rank.gameObject.activeSelf);
                Assert.Equal("1/2", label(today, "Pagination(Label)"));
                Assert.Equal(8, today.Find("Page(1)").childCount);
                Assert.Equal(lobby.localUser.nickName, label(today, "Page(1)/indexRow(0)/indexCel(1)"));
                UICamera.Click(today.parent.Find("btnRight").gameObject);
                Engine.Step();
                Assert.Equal((lobby.localUser.gold - gold).ToString(), label(today, "Page(2)/indexRow(0)/indexCel(3)"));

                UICamera.Click(today.parent.Find("btnMyRewardNote").gameObject);
                Engine.Step();
                Transform mine = window.Find("myNoteWindow(window)/myRawardDetails(Plane)");
                Assert.Equal("1/1", label(mine, "Pagination(Label)"));
                Assert.Equal(5, mine.Find("Page(1)").childCount);
                Assert.Equal("14018", digits(mine.Find("myIncome(Plane)")));
            }
            finally
            {
                // Environment variables belong to the process, not the AppDomain, so the proxy is
                // cleared even when an assert fails.
                Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", null);
            }
        }, Isolated.LobbyArgs());
    }

    // The quick-collecting rank lists the gem bonuses, a date shown once for its day; the
    // lottery history lists the scratch card prizes ten to a page and pages through them.
    [Fact]
    public void GemRankAndLotteryHistoryListTheLobbysRecords()
    {
        Isolated.Run(() =>
        {
            try
            {
                Lobby lobby = TestScene.Play();
                Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", lobby.web.proxyAddress);
                DateTime today = DateTime.Today;
                // One gem bonus of 18 for the local player at one o'clock today, which the list
                // shows first.
                lobby.web.gemBonuses.Add(new LobbyWeb.Record(lobby.localUser.userId, today.AddHours(1), "福星", 18, 0));
                for (int i = 0; i < 8; i++)
                {
                    // Eight scratch prizes of 100 times i over the three users, a minute apart;
                    // only the first carries 6 in the last argument.
                    lobby.web.scratchPrizes.Add(new LobbyWeb.Record(lobby.users[i % 3].userId, today.AddMinutes(i), "三等奖", 100 * i, i == 0 ? 6 : 0));
                }

                UICamera.Click(GameObject.Find("rankBtn"));
                Transform list = null;
                // Waiting for bonus3 means at least four rows are listed; bonus4 is checked absent
                // below.
                TestScene.StepUntil(() => (list = find("qcRankingPanel/rankScrollPanel")).Find("bonus3") != null, 5000);
                Assert.Equal(today.ToString("MM-dd"), label(list, "Date0"));
                Assert.Equal(lobby.localUser.nickName, label(list, "name0"));
                Assert.Equal("18", label(list, "bonus0"));
                Assert.Equal(today.AddDays(-1).ToString("MM-dd"), label(list, "Date1"));
                // Row 2's date is blank because it falls on the same day as row 1.
                Assert.Equal("", label(list, "Date2"));
                Assert.Null(list.Find("bonus4"));

                UICamera.Click(GameObject.Find("btnSurprise(btn)"));
                Transform history = null;
                TestScene.StepUntil(() => (history = find("lotteryHistoryWindow/topHistoryWindow(Plane)/HistoryDetail(plane)")) != null
                    && history.Find("pageLabel(label)") != null, 5000);
                Assert.Equal("1/2", label(history, "pageLabel(label)"));
                Assert.Equal(10, history.Find("Page(plane 0)").childCount);
                // Row 0 holds the i = 7 prize, the latest added: 100 × 7 = 700 in Label2, followed
                // by a color tag and text.
                Assert.Equal("三等奖", label(history, "Page(plane 0)/indexRow(plane 0)/Label1"));
                Assert.Equal("700[ffff00]金币", label(history, "Page(plane 0)/indexRow(plane 0)/Label2"));
                UICamera.Click(history.parent.Find("btnRight").gameObject);
                Engine.Step();
                Assert.Equal("2/2", label(history, "pageLabel(label)"));
                Assert.True(history.Find("Page(plane 1)").gameObject.activeSelf);
                Assert.Equal(1, history.Find("Page(plane 1)").childCount);
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_WWW_PROXY", null);
            }
        }, Isolated.LobbyArgs());
    }

    // The digits of a number drawn as sprites, leaving out the dimmed leading zeros.
    static string digits(Transform parent)
    {
        // Joins sprite names in GetComponentsInChildren order, skipping any sprite whose alpha is
        // not exactly 1. For example, names 0, 4, 2 with alphas 0.5, 1, 1 give 42.
        string text = "";
        foreach (UISprite sprite in parent.GetComponentsInChildren<UISprite>())
        {
            if (sprite.alpha == 1f)
            {
                text += sprite.spriteName;
            }
        }
        return text;
    }

    static Transform find(string path)
    {
        // GameObject.Find sees only active objects, so this returns null until the path is present
        // and active, which lets StepUntil conditions poll it.
        GameObject go = GameObject.Find(path);
        return go != null ? go.transform : null;
    }

    static string label(Transform parent, string path)
    {
        // A missing path makes Find return null and this line throw, failing the test at that
        // step.
        return parent.Find(path).GetComponent<UILabel>().text;
    }
}
