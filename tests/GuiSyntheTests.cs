using System;
using UnityEngine;
using Xunit;

/// <summary>The synthesis furnace, window 1002.</summary>
public class GuiSyntheTests
{
    // The first-time tip opens the furnace; the material counts come from the server's elements
    // list (1207); a category lists its items from syntheSmelterItems as cards, a clicked card and
    // the arrows bring a card to the centre with its formula; synthesising sends its formula (1208),
    // the server's success (1209) shows the item and its new elements list the counts left; a
    // formula short of materials lists what is missing.
    [Fact]
    public void SmelterListsItemsAndSynthesisesTheChosenFormula()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            TestScene.StepUntil(() => GameObject.Find("syntheEnableTipPanel/syntheBtn") != null);
            UICamera.Click(GameObject.Find("syntheEnableTipPanel/syntheBtn"));
            Cornucopia_SyntheSmelter smelter = null;
            TestScene.StepUntil(() => (smelter = GameKernalObjects.s_guiImplMgr.m_cornucopiaView.m_synthePanel) != null);
            Engine.Step(30);
            Transform s = smelter.transform;
            Assert.Null(GameObject.Find("syntheEnableTipPanel"));
            Assert.Equal("Card piece x100 3", label(s, "rankScrollPanel/name5") + " " + label(s, "rankScrollPanel/num5"));

            // Gift cards: the first item in the centre, the third to its left; a clicked card turns
            // to the centre, from either side
            Assert.Equal(new string[] { "cardPiece10", "greenStone" }, formula(s));
            UICamera.Click(s.Find("categoryPanel/itemPanel/Gift card 100/Gift card 100").gameObject);
            Engine.Step(30);
            Assert.Equal(0f, s.Find("categoryPanel/itemPanel/Gift card 100").localPosition.x);
            Assert.Equal(new string[] { "cardPiece100", "redStone" }, formula(s));
            UICamera.Click(s.Find("categoryPanel/itemPanel/Gift card 10/Gift card 10").gameObject);
            Engine.Step(30);
            Assert.Equal(new string[] { "cardPiece10", "greenStone" }, formula(s));

            // Phone cards: the left arrow turns the third card ("Phone card 50": 203:2,102:2) in
            UICamera.Click(s.Find("phoneCardBtn").gameObject);
            Engine.Step();
            UICamera.Click(s.Find("categoryPanel/otherPanel/leftBtn").gameObject);
            Engine.Step(30);
            Assert.Equal(new string[] { "cardPiece100", "yellowStone" }, formula(s));
            Assert.Equal("3/2", label(s, "categoryPanel/otherPanel/curItemPanel/panel0/num"));

            UICamera.Click(s.Find("syntheBtn").gameObject);
            Assert.False(s.Find("syntheBtn").GetComponent<Collider>().enabled);
            TestScene.StepUntil(() => s.Find("synthSccuessPanel") != null);
            Assert.Equal("Phone card 50", label(s, "synthSccuessPanel/itemName"));
            TestScene.StepUntil(() => lobby.HasReceived(100, 1208) && label(s, "rankScrollPanel/num5") == "1" && label(s, "rankScrollPanel/num1") == "1");
            UICamera.Click(s.Find("synthSccuessPanel/confirmBtn").gameObject);
            Engine.Step();
            Assert.Null(s.Find("synthSccuessPanel"));
            Assert.True(s.Find("syntheBtn").GetComponent<Collider>().enabled);

            UICamera.Click(s.Find("syntheBtn").gameObject);
            Engine.Step();
            string missing = s.Find("enoughNotPanel").GetChild(3).GetComponent<UILabel>().text;
            Assert.Contains("Yellow stone * [ff0000]1", missing);
            Assert.Contains("Card piece x100 * [ff0000]1", missing);
        }, Isolated.LobbyArgs());
    }

    static string label(Transform parent, string path)
    {
        return parent.Find(path).GetComponent<UILabel>().text;
    }

    // The icons of the centre card's formula, as its materials panel shows them.
    static string[] formula(Transform smelter)
    {
        Transform items = smelter.Find("categoryPanel/otherPanel/curItemPanel");
        string[] icons = new string[items.childCount];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = items.Find("panel" + i + "/element").GetComponent<UISprite>().spriteName;
        }
        return icons;
    }
}
