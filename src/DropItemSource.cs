/// <summary>
/// Where a dropped item comes from: a monster, the pullpar, or unknown.
/// </summary>
public enum DropItemSource
{
    DropItemSource_Monster,
    DropItemSource_Pullpar,
    DropItemSource_Unknown
};
