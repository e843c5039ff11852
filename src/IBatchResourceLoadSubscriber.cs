/// <summary>
/// Callbacks for a batch resource load: start, error with a message, and completion.
/// </summary>
public interface IBatchResourceLoadSubscriber
{
    void batchStart();

    void batchError(string error);

    void batchComplete();
}
