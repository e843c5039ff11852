using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The chat panel.</summary>
public class GuiChatTests
{
    // The chat button slides the panel in and gives its input the focus; typed text sent
    // with Enter goes to the server on the current channel (Room) and comes back there with the
    // sender's name; a second line within 2.5 s only gets the slow-down notice. The System channel
    // takes no input (a local notice, nothing sent); a frame system message with the chat bit
    // appends to the current channel. The button slides the panel out again.
    [Fact]
    public void ChatOpensSendsAndShowsSystemMessages()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            UIAnchor anchor = GameObject.Find("ChatModule").GetComponent<UIAnchor>();
            UIInput input = GameObject.Find("chatInput").GetComponent<UIInput>();
            GameObject button = GameObject.Find("Image Button (chat)");
            UICamera.Click(button);
            Engine.Step(20);
            Assert.Equal(0.3f, anchor.relativeOffset.x, 3);
            Assert.True(input.selected);

            Engine.TypeText("hi room\n");
            UILabel room = text("Room");
            TestScene.StepUntil(() => room.text.Contains("hi room"));
            Assert.StartsWith(lobby.localUser.nickName, room.text);
            input.text = "again";
            UICamera.Click(GameObject.Find("btnSend"));
            Assert.EndsWith("Please slow down.\n\n", room.text);

            UICamera.Click(GameObject.Find("System"));
            UICamera.Click(GameObject.Find("btnSend"));
            UILabel system = text("System");
            Assert.Equal("Chat has been turned off by the system.\n\n", system.text);
            byte[] notice = Encoding.GetEncoding("GBK").GetBytes("Server restarts at noon");
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((ushort)1);
            writer.Write((ushort)notice.Length);
            writer.Write(notice);
            lobby.SendSocket(101, 300, stream.ToArray());
            TestScene.StepUntil(() => system.text.EndsWith("Server restarts at noon\n\n"));
            Assert.Equal(1, lobby.GetReceived().FindAll(p => p.Key == 100 && p.Value == 1012).Count);

            UICamera.Click(button);
            Engine.Step(20);
            Assert.Equal(0.605f, anchor.relativeOffset.x, 3);
            Assert.False(input.selected);
        }, Isolated.LobbyArgs());
    }

    static UILabel text(string channel)
    {
        return GameObject.Find("chatTextArea_" + channel).GetComponentInChildren<UILabel>();
    }
}
