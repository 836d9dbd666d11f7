/// <summary>
/// Tween effects: Move is zero and Scale is one.
/// </summary>
public enum TweenEffectType
{
	Move,
	Scale
}
