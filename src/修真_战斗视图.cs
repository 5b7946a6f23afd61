using Peppermint.DataBinding;

/// <summary>
/// The 修真 battle screen; its message rows also serve the home screen.
/// </summary>
public class 修真_战斗视图 : BaseViewModel<修真_战斗视图>
{
    public class MessageItemViewModel : BindableObject
    {
        string _message;

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }
    }
}
