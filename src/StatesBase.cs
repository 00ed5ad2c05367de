/// <summary>
/// Each screen state gives the name of the background music to play.
/// </summary>
public abstract class StatesBase
{
    /// <summary>
    /// Not read by any state.
    /// </summary>
    protected string uses;
    public abstract string BGMName { get; }
}
