/// <summary>
/// Wipes the player's data, leaves only character 1 owned, and loads the title scene.
/// </summary>
public class Reset
{
    public static void Execute()
    {
        PersonalData.Renew();
        PersonalData.playData.myOwnCharacterList.Clear();
        PersonalData.playData.myOwnCharacterList.Add(1);
        SingletonMonoBehaviour<LoadLevelManager>.Instance.LoadTitleScene();
    }
}
