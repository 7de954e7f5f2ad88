/// <summary>
/// Per-frame hook of the game session; it holds no actions of its own.
/// </summary>
public class ActionController : IDealloc
{
    public void update()
    {
    }

    public void dealloc()
    {
    }
}
