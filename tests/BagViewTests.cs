using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Backpack and present centre through the native item client.</summary>
public class BagViewTests
{
    // The present centre (the debug overlay's button) and the bag open item client windows that
    // draw a colour block, their icon and a text through BagViewDllInterface's callbacks; a click
    // on a window's close box goes to the item client, which hides the window. An inventory icon
    // (PlatformInventoryIcon) splits into its normal and disabled halves.
    [Fact]
    public void ItemClientWindowsDrawAndClose()
    {
        Isolated.Run(() =>
        {
            try
            {
                Com.GUI_VISUAL = true;
                TestScene.Play();
                Engine.Click(new Vector2(925f, Screen.height - 82f));   // "Present Center"
                Engine.Step();
                GameKernalObjects.s_guiImplMgr.m_bagView.showInventory();
                TestScene.StepUntil(() => texture(1) != null && texture(0) != null, 100);

                IList wnds = windows();
                Assert.Equal(2, wnds.Count);
                ICWND bag = (ICWND)wnds[1];
                Assert.True(bag.visible);
                Assert.Equal(new int[] { (Screen.width - 360) / 2, (Screen.height - 200) / 2, 360, 200 }, new int[] { bag.x, bag.y, bag.w, bag.h });
                IList parts = elements(1);
                // The item client's colour block (COLORREF 0x503018) fills its 1x1 texture.
                Assert.Equal(new Color(0x18 / 255f, 0x30 / 255f, 0x50 / 255f, 1f), ((Texture2D)field(parts[0], "m_colorBlock")).GetPixel(0, 0));
                Assert.Equal("背包  gold 1000000  crystal 500  K 88.50", field(parts[2], "m_text"));
                Assert.Equal(new int[] { 8, 4 }, new int[] { texture(1).width, texture(1).height });
                // Drawn by BagViewBehaviour.OnGUI at its natural size, 16 px into the window.
                Assert.Equal(new Rect(bag.x + 16, bag.y + 40, 8, 4), (Rect)field(parts[1], "m_destRect"));
                Assert.Equal("礼品中心  user 10001  cell 100", field(elements(0)[2], "m_text"));
                Assert.Equal(16, texture(0).width);

                // The close box is the caption's right end.
                Engine.Click(new Vector2(bag.x + 350f, Screen.height - (bag.y + 10f)));
                Engine.Step();
                Assert.False(bag.visible);
                Assert.True(((ICWND)wnds[0]).visible);
                Engine.Click(new Vector2(bag.x + 350f, Screen.height - (bag.y + 10f)));
                Engine.Step();
                Assert.False(((ICWND)wnds[0]).visible);

                PlatformInventoryIcon icon = PlatformInventoryIcon.getIcon(ResourcePathBuilder.InventoryIcon_GoldCoin);
                TestScene.StepUntil(() => icon.normalTexture != null, 100);
                Assert.Equal(new int[] { 4, 4, 4 }, new int[] { icon.normalTexture.width, icon.disableTexture.width, icon.normalTexture.height });
            }
            finally
            {
                // The item client is one native library for the whole test process: the quit
                // (OnApplicationQuit) finalizes it, so no later run meets this run's windows.
                Engine.Quit();
            }
        }, Isolated.LobbyArgs());
    }

    static object field(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null)
            {
                return f.GetValue(o);
            }
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    static IList windows()
    {
        return (IList)field(BagViewDllInterface.instance, "m_wndList");
    }

    static IList elements(int window)
    {
        return (IList)field(windows()[window], "m_elementsToDraw");
    }

    // The texture of a window's image, once loaded.
    static Texture2D texture(int window)
    {
        if (windows().Count <= window)
        {
            return null;
        }
        return ((ExternalTextureWrapper)field(elements(window)[1], "m_textureWrapper")).texture;
    }
}
