/// <summary>
/// Localized texts that scripts ask for by item rather than by key.
/// </summary>
public static class LocalizationManager
{
    public enum TextItems
    {
        Take
    }

    public static string GetText(TextItems item)
    {
        return Localization.getText(item.ToString());
    }
}
