/*
 * Verifies that the static 新版冒泡消息控制器.AddMessage calls are queued and shown one at a time. Each
 * message goes into a clone of PrefabItem under the controller. At 速率 0.5, the first clone appears
 * on the sixth frame and the second five frames later.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 新版冒泡消息控制器Tests : World
{
    public 新版冒泡消息控制器Tests() : base("buttons.json") { }

    [Fact]
    public void EachMessageShowsInItsOwnClone()
    {
        var template = new GameObject("消息");
        var item = template.AddComponent<MessagePopItem>();
        item.MyText = template.AddComponent<Text>();
        var controller = Add<新版冒泡消息控制器>(c => { c.PrefabItem = item; c.速率 = 0.5f; });
        // Adding the controller is expected to deactivate the template, so only clones are
        // visible.
        Assert.False(template.activeSelf);
        新版冒泡消息控制器.AddMessage("你好");
        新版冒泡消息控制器.AddMessage("再见");
        Frames(5);
        Assert.Equal(0, controller.transform.childCount);
        Frames();
        var clone = controller.transform.GetChild(0).GetComponent<MessagePopItem>();
        Assert.True(clone.gameObject.activeSelf);
        Assert.Equal("你好", clone.MyText.text);
        // The clone's MyText must be the clone's own Text, not the template's.
        Assert.Same(clone.gameObject, clone.MyText.gameObject);
        // The template's Text stays null, so the message text lands only in the clone.
        Assert.Null(item.MyText.text);
        Frames(5);
        Assert.Equal("再见", controller.transform.GetChild(1).GetComponent<MessagePopItem>().MyText.text);
    }
}
