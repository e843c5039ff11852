/// <summary>
/// A command with one parameterless exec method that runs it.
/// </summary>
public interface IRequestCommand
{
    void exec();
}
