/*
 * Checks that 最低版本控制器 shows its Target only when JavaManager.VersionCode is below MinVersionCode,
 * and hides it otherwise.
 */
using UnityEngine;
using Xunit;

public class 最低版本控制器Tests : World
{
    public 最低版本控制器Tests() : base("buttons.json") { }

    [Fact]
    public void TargetShowsOnlyBelowTheMinimumVersion()
    {
        var old = new GameObject("更新提示");
        old.SetActive(false);
        // A minimum one above the current version is expected to activate an inactive target.
        Add<最低版本控制器>(c => { c.MinVersionCode = JavaManager.VersionCode + 1; c.Target = old; });
        var current = new GameObject("更新提示");
        // A minimum equal to the current version is expected to deactivate an active target.
        Add<最低版本控制器>(c => { c.MinVersionCode = JavaManager.VersionCode; c.Target = current; });
        Frames();
        Assert.True(old.activeSelf);
        Assert.False(current.activeSelf);
    }
}
