/// <summary>
/// Base of the game's plain (non-component) singletons. The single instance is made with new T()
/// on first use. SingletonBase&lt;X&gt;.Instance and X.Instance name the same static property, so
/// both reach the same object.
/// </summary>
/// <typeparam name="T">The singleton class itself.</typeparam>
public class SingletonBase<T> where T : new()
{
    private static T instance;

    /// <summary>
    /// The single instance, constructed on first access.
    /// </summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
