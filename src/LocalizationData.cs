/// <summary>
/// The "LocalizationData" table: the interface texts, one row per text, found by its key.
/// Columns: Key, and one column per LanguageType name (Chinese, English) holding the text in
/// that language.
/// </summary>
public class LocalizationData : IData<LocalizationData>
{
    public LocalizationData()
    {
        InitData("LocalizationData");
    }

    /// <summary>
    /// The text of the key in the language.
    /// </summary>
    public string GetText(LanguageType language, string key)
    {
        return GetProperty(language.ToString(), FindId("Key", key));
    }
}
