using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The localized strings of i18nAppStrings: one item@id / item@value per key (GameResourceDef's
/// I18N_* keys). An unknown key gives an empty string, so a format call on it still works.
/// </summary>
public class I18NReposite
{
    private static readonly I18NReposite c_instance = new I18NReposite();

    private Dictionary<uint, string> m_strings = new Dictionary<uint, string>();

    public static I18NReposite instance
    {
        get { return c_instance; }
    }

    public void init(XmlDocument xmlDoc)
    {
        XmlNodeList nodeLs = xmlDoc.GetElementsByTagName("item");
        for (int i = 0; i < nodeLs.Count; ++i)
        {
            XmlNode node = nodeLs.Item(i);
            m_strings[XmlConvert.ToUInt32(node.Attributes["id"].Value)] = node.Attributes["value"].Value;
        }
    }

    public string getResString(uint key)
    {
        string text;
        if (!m_strings.TryGetValue(key, out text))
        {
            Debug.LogWarning("I18NReposite: no string for key " + key);
            return string.Empty;
        }
        return text;
    }
}
