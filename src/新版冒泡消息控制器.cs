/*
 * Queues text messages and, every 速率 seconds, clones PrefabItem under this object's transform with
 * the next message as its text. The static AddMessage reaches whichever instance last ran Awake
 * and drops messages while none exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class 新版冒泡消息控制器 : MonoBehaviour
{
    public static 新版冒泡消息控制器 Instance;
    public MessagePopItem PrefabItem;
    public float 速率;

    void Awake()
    {
        Instance = this;
        // The prefab is hidden so the template itself never shows; each clone is activated after
        // it is created.
        PrefabItem.gameObject.SetActive(false);
    }

    void Start()
    {
        StartCoroutine(CountDown());
    }

    public static void AddMessage(string content)
    {
        if (Instance == null)
        {
            return;
        }
        Instance.messageQueue.Enqueue(content);
    }

    public void 添加消息()
    {
        Debug.LogFormat("添加消息");
        messageQueue.Enqueue("这是测试的一条消息");
    }
    private Queue<string> messageQueue = new Queue<string>();
    IEnumerator CountDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(速率);
            if (messageQueue.Count > 0)
            {
                var content = messageQueue.Dequeue();
                // Only one clone is made per wait; with 速率 at 0.5, four queued messages take about
                // two seconds to appear.
                var item = Instantiate(PrefabItem, transform);
                item.gameObject.SetActive(true);
                item.MyText.text = content;
            }
        }
    }
}
