/// <summary>
/// Reports whether the implementer is the singleton object; internal, as no modifier is given.
/// </summary>
interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
