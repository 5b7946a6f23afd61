/*
 * Holds a confirm dialog's bound title, text and visibility, plus the action to run on confirm.
 * OpenConfirm stores the action and shows the dialog.
 */
using System;
using Peppermint.DataBinding;

/// <summary>
/// A dialog whose confirm button runs the action it was opened with.
/// </summary>
public class 确认框视图 : BaseViewModel<确认框视图>
{
    string _标题;
    string _内容;
    bool _是否显示;
    ICommand _确认按钮;
    Action onConfirm;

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

    public ICommand 确认按钮
    {
        get { return _确认按钮; }
        set { SetProperty(ref _确认按钮, value); }
    }

    protected override void OnStart()
    {
        // Made in Start, so 确认按钮 is null until the first frame has run.
        确认按钮 = new DelegateCommand(点击确认按钮);
    }

    public void OpenConfirm(string title, string content, Action onConfirm)
    {
        标题 = title;
        内容 = content;
        this.onConfirm = onConfirm;
        是否显示 = true;
    }

    void 点击确认按钮()
    {
        // Hiding first lets the action reopen the dialog with OpenConfirm and have it stay shown.
        是否显示 = false;
        onConfirm?.Invoke();
    }
}
