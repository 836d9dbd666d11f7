/*
 * Sets the sibling Text to the string LocalizationData returns for a language and the id in
 * localizationStr.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 本地化Text脚本，将该脚本挂在需要本地化的文字上面
/// </summary>
[RequireComponent(typeof(Text))]
public class LocalizationText : MonoBehaviour 
{
	public Text text;
	/// <summary>
	/// 本地化查找是哪个文字的id
	/// </summary>
	public string localizationStr = string.Empty;

	public void ApplyLocalization(LanguageType language)
	{
		// An empty id logs an error and leaves the text unchanged.
		if (string.IsNullOrEmpty(localizationStr))
		{
			Debug.LogError(gameObject.name + " localizationStr is None !");
			return;
		}

		// RequireComponent guarantees a Text exists, so a field left empty is looked up here.
		if (text == null)
		{
			text = GetComponent<Text>();
		}
        text.text = SingletonBase<LocalizationData>.Instance.GetText(language, localizationStr);
	}
}
