/*
 * Checks that queued messages spawn as copies of the named DamageNumber prefab under the target,
 * one at a time.
 */
using System.Collections.Generic;
using DamageNumbersPro;
using UnityEngine;
using Xunit;

public class 冒泡消息控制器Tests : World
{
    public 冒泡消息控制器Tests() : base("buttons.json") { }

    [Fact]
    public void MessagesPopOneAtATimeAtTheTarget()
    {
        var prefab = new GameObject("气泡");
        prefab.SetActive(false);
        var target = new GameObject("头顶").transform;
        Add<DamageNumberManager>(m => m.Prefabs = new List<DamageNumber> { prefab.AddComponent<DamageNumber>() });
        Add<冒泡消息控制器>(c => { c.PrefabName = "气泡"; c.TargetTransform = target; });
        冒泡消息控制器.AddMessage("一");
        冒泡消息控制器.AddMessage("二");
        // Five frames of 0.04 seconds, 0.2 seconds in all, spawn only the first message.
        Frames(5, 0.04f);
        Assert.Equal(1, target.childCount);
        Assert.Equal("一", target.GetChild(0).GetComponent<DamageNumber>().text);
        // Two more frames, 0.28 seconds in all, bring the second message.
        Frames(2, 0.04f);
        Assert.Equal("二", target.GetChild(1).GetComponent<DamageNumber>().text);
    }
}
