/// <summary>
/// The level IDs of the levels sold by BuyLevelButton.
/// </summary>
public static class Large
{
    public const int Level1 = 2;
    public const int Level2 = 3;
}
