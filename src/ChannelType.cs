/// <summary>
/// The channel a build is published through. Local builds quit at once on Back from the main
/// screen; Other builds ask first with the quit panel.
/// </summary>
public enum ChannelType
{
	Local,
	Other,
}
