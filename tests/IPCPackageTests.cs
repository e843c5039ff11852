using System;
using Xunit;

public class IPCPackageTests
{
    // A user-come package (3,1) as the lobby sends it, read by the game's own reader.
    [Fact]
    public void UserComeGivesNameChairAndCoins()
    {
        Lobby lobby = new Lobby();
        LobbyUser user = new LobbyUser(10007, 2, "tester", "nick");
        user.gold = 123456;
        byte[] payload = lobby.buildUserData(user);
        // Four header bytes (main command, then sub command, as ushorts in the machine's byte
        // order) come before the payload.
        byte[] block = new byte[4 + payload.Length];
        BitConverter.GetBytes((ushort)3).CopyTo(block, 0);
        BitConverter.GetBytes((ushort)1).CopyTo(block, 2);
        payload.CopyTo(block, 4);

        IPCPackageReader reader = new IPCPackageReader(block, block.Length);
        GlobalDef.tagUserData data = new GlobalDef.tagUserData();
        data.readFrom(reader);

        Assert.Equal(3, reader.ipcMainCmd);
        Assert.Equal(1, reader.ipcSubCmd);
        Assert.Equal("tester", data.szName);
        Assert.Equal(2, data.wChairID);
        Assert.Equal(123456, data.lGoldCoin);
        // Ending at the block's length shows readFrom consumed exactly the bytes buildUserData
        // wrote.
        Assert.Equal(block.Length, (int)reader.reader.BaseStream.Position);
    }
}
