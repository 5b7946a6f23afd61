using Peppermint.DataBinding;

/// <summary>
/// The character screen; its attribute rows also serve the detail panels.
/// </summary>
public class 人物界面视图 : BaseViewModel<人物界面视图>
{
    public class GainItemViewModel : BindableObject
    {
        string _name;
        string _gainValue;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string GainValue
        {
            get { return _gainValue; }
            set { SetProperty(ref _gainValue, value); }
        }
    }
}
