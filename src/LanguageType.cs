/// <summary>
/// Supported languages: Chinese is the zero default and English is one.
/// </summary>
public enum LanguageType
{
	Chinese,
	English,
}
