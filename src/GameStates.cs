/// <summary>
/// Maps each State value to a new instance of its matching StatesBase subclass, creating a fresh
/// object on every call. A value outside the enum returns null.
/// </summary>
public class GameStates
{
    // ゲーム中の状態
    public enum State
    {
        Title,
        StageSelect,
        CharacterSelect,
        ColoGame,
        Shop,
    }

    public static StatesBase Factory(State gameState)
    {
        switch (gameState)
        {
            case State.Title:
                return new StateTitle();
            case State.StageSelect:
                return new StateStageSelect();
            case State.CharacterSelect:
                return new StateCharacterSelect();
            case State.ColoGame:
                return new StateColoGame();
            case State.Shop:
                return new StateShop();
            default:
                return null;
        }
    }
}
