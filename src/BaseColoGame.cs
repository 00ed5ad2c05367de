/// <summary>
/// An empty subclass; it adds nothing to BaseGameController.
/// </summary>
public class BaseColoGame : BaseGameController {
}
