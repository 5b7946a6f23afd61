/*
 * Queues text messages and shows at most one every 0.1 seconds through DamageNumberManager.Show,
 * using PrefabName and TargetTransform. The static AddMessage reaches whichever instance last ran
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 冒泡消息控制器 : MonoBehaviour
{
    public static 冒泡消息控制器 Instance;
    public string PrefabName;

    public Transform TargetTransform;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(CountDown());
    }

    public static void AddMessage(string content)
    {
        // Messages added before any instance has run Awake are dropped, not kept.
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
            yield return new WaitForSeconds(0.1f);
            // Only one message is taken per tick, so five queued messages need about half a second
            // before all have appeared.
            if (messageQueue.Count > 0)
            {
                var content = messageQueue.Dequeue();
                DamageNumberManager.Show(PrefabName, TargetTransform, content, 0);
            }
        }
    }
}
