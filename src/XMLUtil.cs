using System.Xml;
using UnityEngine;

/// <summary>
/// Loads the XML configs: from a file (a path relative to the working directory, the project root
/// in the editor) or from the TextAsset of that name in a config bundle.
/// </summary>
public class XMLUtil
{
    public static XmlDocument getXMLFromFile(string path)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        return doc;
    }

    public static XmlDocument getXMLFromAssetBundle(AssetBundle bundle, string name)
    {
        TextAsset text = (TextAsset)bundle.Load(name);
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.text);
        return doc;
    }
}
