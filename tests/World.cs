using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Doozy.Runtime.Nody;
using Doozy.Runtime.UIManager.Containers;
using ExitGames.Client.Photon;
using Hope.Common.Code;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene holding the network, the prompt and the flow manager, as
/// the game's scenes do; the web API stand-in answers from a data file, and what the stand-ins
/// print is kept in Output.
/// </summary>
public abstract class World : IDisposable
{
    static readonly Dictionary<string, WebApi> webApis = new Dictionary<string, WebApi>();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>
    /// The web API stand-in answering from data/{webData}, started once per data file.
    /// </summary>
    protected readonly WebApi Web;

    protected World(string webData = "web.json")
    {
        if (!webApis.TryGetValue(webData, out Web))
        {
            Web = webApis[webData] = new WebApi(Path.Combine(AppContext.BaseDirectory, "data", webData));
        }
        Environment.SetEnvironmentVariable("WEB_BASE", Web.BaseUrl);
        Console.SetOut(output);
        Engine.Reset();
        UIView.database.Clear();
        GameServer.Reset();
        NetworkFactory.StatusCode = ClientDefineStatusCode.Disconnected;
        Game0.AddressableLevelName = null;
        Game0.启用集群 = false;
        JavaManager.ChannelType = "";
        修真_顶部角色信息视图.等级 = 0;
        Add<NetworkFactory>();
        Add<小提示视图>();
        Add<FlowControllerManager>();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected string Output => output.ToString();

    protected static string Prompt => 小提示视图.Instance.消息;

    /// <summary>
    /// A new GameObject with T; setup runs before it wakes, as a scene's saved fields are set.
    /// </summary>
    protected static T Add<T>(Action<T> setup = null) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    protected static void Frames(int count = 1, float deltaTime = 0.1f)
    {
        Engine.Frames(count, deltaTime);
    }

    /// <summary>
    /// The game server pushes an event; it is handled on the next frame.
    /// </summary>
    protected static void Push(SubEventCode code, params (byte key, object value)[] parameters)
    {
        GameServer.Push((byte)code, parameters.ToDictionary(p => p.key, p => p.value));
        Frames();
    }

    protected static Dictionary<byte, object> Dic(params (byte key, object value)[] parameters)
    {
        return parameters.ToDictionary(p => p.key, p => p.value);
    }

    /// <summary>
    /// The operations sent so far: code, then the arguments in order.
    /// </summary>
    protected static List<(OperationEventCode code, object[] args)> Sent =>
        GameServer.Operations.Select(p => ((OperationEventCode)(short)p[0], p.Where(e => e.Key > 0).OrderBy(e => e.Key).Select(e => e.Value).ToArray())).ToList();

    /// <summary>
    /// A flow controller of that name with those nodes, registered with the flow manager.
    /// </summary>
    protected static FlowController Flow(string name, params string[] nodes)
    {
        var controller = new GameObject(name).AddComponent<FlowController>();
        controller.flow = new FlowGraph();
        controller.flow.nodes.AddRange(nodes.Select(n => new FlowNode { nodeName = n }));
        FlowControllerManager.Instance.ControllerList.Add(controller);
        return controller;
    }

    protected static UIView View(string category, string name)
    {
        return Add<UIView>(v => { v.Id.Category = category; v.Id.Name = name; });
    }
}
