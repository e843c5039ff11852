/// <summary>
/// The listener receives the whole GameViewStateManager rather than a single state value.
/// </summary>
public interface IGameViewStateChangeListener
{
    void gameViewStateChanged(GameViewStateManager stateManager);
}
