/// <summary>
/// ショップ画面状態
/// </summary>
public class StateShop : StatesBase
{
    /// <summary>
    /// Same BGM001 track as the other four states use.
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
