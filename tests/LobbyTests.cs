using System;
using System.IO;
using Xunit;

public class LobbyTests
{
    static void sendUserStatus(Lobby lobby, LobbyUser user, byte status)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(user.userId);
        writer.Write((ushort)0);
        writer.Write(status);
        lobby.SendToGame(3, 2, stream.ToArray());
    }

    // A user status below ready frees another player's seat, and for the local player quits the game.
    [Fact]
    public void UserStatusBelowReadyLeavesOrQuits()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            LobbyUser other = lobby.users[1];
            sendUserStatus(lobby, other, 1);
            TestScene.StepUntil(() => !GameStatics.instance.getPlayerInfo(other.chair).valid);
            Assert.False(UnityEngine.Engine.QuitRequested);

            sendUserStatus(lobby, lobby.localUser, 1);
            TestScene.StepUntil(() => UnityEngine.Engine.QuitRequested);
        }, Isolated.LobbyArgs());
    }

    // A package that would overflow the shared block is dropped; the ones after it still arrive.
    [Fact]
    public void OverflowingPackageIsDropped()
    {
        Isolated.Run(() =>
        {
            Lobby lobby = TestScene.Play();
            IPCPackageWritter big = new IPCPackageWritter(100, 1012);
            big.writer.Write(new byte[70000]);
            GameKernalObjects.remoteConnection.sendRemotePackage(big);
            GameKernalObjects.remoteConnection.sendRemotePackage(new IPCPackageWritter(100, 1067));

            TestScene.StepUntil(() => lobby.HasReceived(100, 1067));
            Assert.False(lobby.HasReceived(100, 1012));
        }, Isolated.LobbyArgs());
    }
}
