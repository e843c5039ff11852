/// <summary>
/// Player levels that unlock something new.
/// </summary>
public enum UserRank
{
    one = 1,
    two = 2,
    three = 3,
    four = 4,
    five = 5,
}
