/// <summary>
/// The player's level in the top bar.
/// </summary>
public class 顶部角色信息视图 : BaseViewModel<顶部角色信息视图>
{
    int _等级;

    public int 等级
    {
        get { return _等级; }
        set { SetProperty(ref _等级, value); }
    }
}
