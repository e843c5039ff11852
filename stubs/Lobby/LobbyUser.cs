// Stands in for the lobby program: a user seated at the game's table, as the lobby knows him.

/// <summary>
/// One seated user. The lobby sends him to the game as user-come (3,1) and user-score (3,3), and
/// his coins and experience in the scene.
/// </summary>
public class LobbyUser
{
	public uint userId;
	public uint gameId;
	public uint faceId;
	public ushort chair;
	public string name;
	public string nickName;
	public string province;
	public string city;
	public byte gender;
	public byte status;
	public int gold;
	public int crystal;
	public double kCoin;
	/// <summary>Low 16 bits: level; high 16 bits: percent done of the level.</summary>
	public uint gameLevel;
	public int gameExp;
	public int experience;
	/// <summary>Coins on the seat (the scene's bulletLeft).</summary>
	public int coins;

	public LobbyUser(uint userId, ushort chair, string name, string nickName)
	{
		this.userId = userId;
		this.gameId = userId + 500000;
		this.faceId = userId % 100;
		this.chair = chair;
		this.name = name;
		this.nickName = nickName;
		this.province = "";
		this.city = "";
		this.gender = 1;
		this.status = Lobby.US_PLAY;
		this.gameLevel = 1;
	}
}
