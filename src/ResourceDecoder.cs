/// <summary>
/// Byte transforms for resources: decoding with a caller-given parameter, and decryption.
/// </summary>
public interface IResourceDecoder
{
    byte[] decode(byte[] rawBytes, object param);
}

public interface IResourceDecryptor
{
    byte[] decrypt(byte[] rawBytes);
}
