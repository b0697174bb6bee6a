/// <summary>
/// Makes the translation services: each one holds the language files loaded into it.
/// </summary>
public static class LocalizationFactory
{
    public static LocalizationService Create()
    {
        return new LocalizationService();
    }
}
