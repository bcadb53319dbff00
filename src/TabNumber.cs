/// <summary>
/// PlayerProfiler item tabs besides the shop's ItemType values (0 and 1).
/// </summary>
public static class TabNumber
{
    public const int Levels = 2;
}
