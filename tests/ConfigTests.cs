using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    // XMLUtil reads a config from a file or from a config bundle; I18NReposite serves its strings.
    [Fact]
    public void StringsLoadFromFileAndBundle()
    {
        Isolated.Run(() =>
        {
            File.WriteAllText("strings.bytes", "<strings><item id=\"0\" value=\"Room {0}\"/><item id=\"22\" value=\"EXP\"/></strings>");
            I18NReposite.instance.init(XMLUtil.getXMLFromFile("strings.bytes"));
            byte[] bundled = Encoding.UTF8.GetBytes("<strings><item id=\"22\" value=\"Exp points\"/></strings>");
            I18NReposite.instance.init(XMLUtil.getXMLFromAssetBundle(AssetBundle.CreateFromMemory(bundled).assetBundle, "i18nAppStrings"));

            Assert.Equal("Room 5", string.Format(I18NReposite.instance.getResString(GameResourceDef.I18N_App_Title), 5));
            Assert.Equal("Exp points", I18NReposite.instance.getResString(GameResourceDef.I18N_EXP));
            Assert.Equal(string.Empty, I18NReposite.instance.getResString(12345));
        });
    }

    // The reset-pullar request names its main and sub command in one value and carries no payload.
    [Fact]
    public void ResetPullarRequestIsResourcesLoaded()
    {
        IPCPackageWritter writer = new IPCPackageWritter(IPCCommand.Cmd_Request_Reset_Pullar);
        IPCPackageReader reader = new IPCPackageReader(writer.memStream.ToArray(), writer.bufferSize);

        Assert.Equal(GlobalFrame.MDM_GF_GAME, reader.ipcMainCmd);
        Assert.Equal(CMD_CoinPusher.SUB_C_RES_LOADED, reader.ipcSubCmd);
        Assert.Equal(0, reader.dataSize);
    }
}
