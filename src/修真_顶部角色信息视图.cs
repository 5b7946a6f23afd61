/// <summary>
/// The top bar of the 修真 game; 等级 is the player's realm.
/// </summary>
public class 修真_顶部角色信息视图 : BaseViewModel<修真_顶部角色信息视图>
{
    public static int 等级;
}
