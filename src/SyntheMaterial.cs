/*
 * Parses furnace materials written as "type:count" pairs separated by commas, so "3:5,7:1" gives
 * type 3 with count 5 and type 7 with count 1, and formats a list of them as localized lines.
 */
using System.Collections.Generic;
using System.Text;

public class SyntheMaterial
{
  private uint m_type;         //type of the item material, as round material, magicStone
  private int m_count;       //count of the material

  public SyntheMaterial(uint type, int count)
  {
    m_type = type;
    m_count = count;
  }

  public static SyntheMaterial parse(string matString)
  {
    string[] part = matString.Split(':');
    // A part without a colon makes part[1] throw, a non-numeric or empty field makes Parse throw,
    // and fields after a second colon are ignored.
    return new SyntheMaterial(uint.Parse(part[0]), int.Parse(part[1]));
  }

  public static List<SyntheMaterial> parseList(string matListString)
  {
    List<SyntheMaterial> list = new List<SyntheMaterial>();
    string[] itemsString = matListString.Split(',');

    foreach (string item in itemsString)
    {
      list.Add(parse(item));
    }
    
    return list;
  }

  public static string getStringList(List<SyntheMaterial> dataList)
  {
    List<int> count = new List<int>();
    for (int i = 0, n = dataList.Count; i < n; ++i)
    {
      count.Add(dataList[i].itemCount);
    }
    return getStringList(dataList, count);
  }
  public static string getStringList(List<SyntheMaterial> dataList, List<int> count)
  {
    I18NReposite rep = I18NReposite.instance;
    StringBuilder retStr = new StringBuilder();
    for (int i = 0, n = dataList.Count; i < n; ++i)
    {
      // Counts at or below zero are skipped; count needs at least as many entries as dataList, and
      // each kept line ends with a newline.
      if (count[i] <= 0)
        continue;
      retStr.AppendFormat(rep.getResString(GameResourceDef.I18N_SYNTHE_ITEMS_COUNT), count[i], DropItem.getItemName(dataList[i].itemType));
      retStr.Append("\n");
    }
    return retStr.ToString();
  }

  public uint itemType { get { return m_type; } }
  public int itemCount { get { return m_count; } }
  public int goldCoinValue { get { return 0; } }              //get the goldCoin value of the material
}
