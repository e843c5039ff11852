/// <summary>
/// One parameterless Use method for objects that use a resource.
/// </summary>
public interface IResUser
{
    void Use();
}
