/*
 * Holds one chat message, filled by read from a binary stream as channel type, sender name, then
 * content.
 */
using System.IO;
public class UserChatMessage
{
	public int channelType;
	public string senderName;
	public string content;
	public UserChatMessage()
	{

	}

	public void read(System.IO.BinaryReader reader)
	{
		channelType = reader.ReadInt32();
		senderName =  MemoryUtil.readString(reader, 32);
		content = MemoryUtil.readString(reader, 512);
	}
}
