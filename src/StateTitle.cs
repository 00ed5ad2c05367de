/// <summary>
/// タイトル画面状態
/// </summary>
public class StateTitle : StatesBase
{
    /// <summary>
    /// Title plays the same BGM001 track as every other state.
    /// </summary>
    private string _BGMName = "BGM001";

    public override string BGMName
    {
        get
        {
            return _BGMName;
        }
    }
}
