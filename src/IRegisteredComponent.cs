using System;

/// <summary>
/// The object that implements this interface should be a my singletonMonoBehaviour instance.
/// </summary>
public interface IRegisteredComponent
{
    /// <summary>
    /// Returns a Type rather than an instance, and implementers choose which base type is reported.
    /// </summary>
    Type GetRegisteredComponentBaseClassType();
}
