/// <summary>
/// A dialog with a title and a text.
/// </summary>
public class 提示框视图 : BaseViewModel<提示框视图>
{
    string _标题;
    string _内容;
    bool _是否显示;

    public string 标题
    {
        get { return _标题; }
        set { SetProperty(ref _标题, value); }
    }

    public string 内容
    {
        get { return _内容; }
        set { SetProperty(ref _内容, value); }
    }

    public bool 是否显示
    {
        get { return _是否显示; }
        set { SetProperty(ref _是否显示, value); }
    }

    public void Show(string title, string content)
    {
        标题 = title;
        内容 = content;
        // 是否显示 is set last, so anything that reacts to the dialog opening already sees the new
        // title and content.
        是否显示 = true;
    }
}
