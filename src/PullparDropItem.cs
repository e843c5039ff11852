/*
 * A drop item that also records the layer it starts from and a settable monster type, plus a
 * bracketed debug string of its fields.
 */
using static GlobalDef;

public class PullparDropItem : DropItem
{
  private int m_startLayer;

  int m_monsterType;

  public PullparDropItem(int startLayer, DropItemSource dropSource, DropItemSubType subType, uint dropItemWrapperId, uint realCount, bool dropToTable)
    : base(dropSource, subType, dropItemWrapperId, realCount, dropToTable)
  {
    m_startLayer = startLayer;
    m_monsterType = monsterType;
  }

  public int startLayer
  {
    get
    {
      return m_startLayer;
    }
  }

  public int monsterType
  {
    set { m_monsterType = value; }
    get { return m_monsterType; }
  }

  /// <summary>
  /// Formats the start layer with the base item's source, sub-type, tag id and real count.
  /// </summary>
  public string _debug_string_
  {
    get
    {
      return string.Format("[startLayer:{0}, dropSource:{1}, subType:{2}, wrapperId:{3}, realCount:{4}]",
        startLayer, source, subType, tagId, realCount);
    }
  }
};
