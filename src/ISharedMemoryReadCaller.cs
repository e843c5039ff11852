/// <summary>
/// Callback receiving a byte array read from shared memory and a block size.
/// </summary>
public interface ISharedMemoryReadCaller
{
    void onMemoryRead(byte[] blockArr, int blockSize);
}
