/// <summary>
/// Clip is 0, so an unset field of this type holds Clip.
/// </summary>
public enum AudioSubItemType
{
	// 播放自身的AudioClip
	Clip,
	// 播放AudioScore的 子父级单元的 单词发音
	Item,
}
