/// <summary>
/// Two channel kinds: SDK is the zero value and Default is one.
/// </summary>
public enum ChannelItemType
{
	SDK,
    Default,
}
