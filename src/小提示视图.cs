/// <summary>
/// The short prompt shown over every screen.
/// </summary>
public class 小提示视图 : BaseViewModel<小提示视图>
{
    string _消息;

    public string 消息
    {
        get { return _消息; }
        set { SetProperty(ref _消息, value); }
    }

    public static void ShowMessage(string message)
    {
        if (Instance == null)
        {
            return;
        }
        // Every call is shown, a repeated text too.
        Instance._消息 = message;
        Instance.OnPropertyChanged("消息");
    }
}
