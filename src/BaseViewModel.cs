using Peppermint.DataBinding;

/// <summary>
/// Base of every view model: one live instance per type, reachable through Instance once it has
/// woken. A view's show calls OnShowStart.
/// </summary>
public abstract class BaseViewModel<T> : BindableMonoBehaviour where T : BaseViewModel<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }

    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart()
    {
    }

    public virtual void OnShowStart()
    {
    }
}
