/*
 * Drives the game's scripts from a console. It starts WebApi on a JSON data file, publishes its
 * base URL in WEB_BASE, routes GameServer's operation descriptions through Describe, and builds
 * the scene objects the scripts look up. It then reads one command a line, echoes it, and runs it
 * through reflection against the types array and the scene's components. Any exception is logged
 * without stopping the loop. After every command but frames it advances one 0.1-second frame, and
 * each frame pass first subscribes new view models, so their property changes print as they
 * happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using DamageNumbersPro;
using Doozy.Runtime.Nody;
using Doozy.Runtime.UIManager.Components;
using Doozy.Runtime.UIManager.Containers;
using ExitGames.Client.Photon;
using Hope.Common.Code;
using Peppermint.DataBinding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity player's part: starts the web API stand-in, builds the scene the scripts expect,
/// then reads commands from standard input, one a line, and runs a frame after each.
/// Arguments: [GameId] [web-data.json].
/// </summary>
public static class Program
{
    /// <summary>
    /// Includes non-public members and, through FlattenHierarchy, public and protected statics of
    /// base types, so get 小提示视图 Instance finds BaseViewModel&lt;小提示视图&gt;.Instance.
    /// </summary>
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    /// <summary>
    /// Top-level types of the assembly holding NetworkFactory come first, then those of the one
    /// holding GameObject. Run takes the first type whose simple name matches, and nested types
    /// such as GainItemViewModel are left out so they cannot match.
    /// </summary>
    static readonly Type[] types = typeof(NetworkFactory).Assembly.GetTypes()
        .Concat(typeof(GameObject).Assembly.GetTypes())
        .Where(t => !t.IsNested)
        .ToArray();

    static readonly HashSet<BindableMonoBehaviour> watched = new HashSet<BindableMonoBehaviour>();

    public static void Main(string[] args)
    {
        // The first argument that parses to a non-zero int, else 0 for the portal scene: with
        // 130000 web.json it is 130000.
        int gameId = args.Select(a => int.TryParse(a, out int id) ? id : 0).FirstOrDefault(id => id != 0);
        string data = args.FirstOrDefault(a => !int.TryParse(a, out _)) ?? Path.Combine(AppContext.BaseDirectory, "web.json");
        using (var web = new WebApi(data))
        {
            Environment.SetEnvironmentVariable("WEB_BASE", web.BaseUrl);
            GameServer.Describe = Describe;
            BuildScene(gameId);
            // One frame right after building lets the components' Start run and prints their first
            // property changes before any command is read.
            Frames(1, 0.1f);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(words, line);
                }
                catch (Exception e)
                {
                    // Methods run through reflection arrive wrapped in TargetInvocationException,
                    // so the inner exception is logged instead; the loop goes on and the frame
                    // still runs.
                    Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                }
                if (words[0] != "frames")
                {
                    Frames(1, 0.1f);
                }
            }
        }
    }

    /// <summary>
    /// The scene the scripts look up: network, Java bridge, the login screen, flows, views and
    /// pop-ups. Without a GameId it is the portal's scene: Game0, whose login panel holds the login
    /// screen, and no GameManager. With one it is that game's scene, and 星座 (130000) also holds
    /// 星座_移民视图.
    /// </summary>
    static void BuildScene(int gameId)
    {
        Add<NetworkFactory>();
        Add<JavaManager>();
        if (gameId == 0)
        {
            // The panel's UIView is made inside setup, while Game0's object is still inactive, so
            // 登录面板 is set before Game0 wakes.
            Add<Game0>(null, g => g.登录面板 = View("Game0", "登录面板"));
        }
        else
        {
            Add<GameManager>(null, m =>
            {
                m.GameId = gameId;
                m.ProdServerApi = "userinfo";
                m.TestServerUrl = "test.dalravan.com:5055";
            });
        }
        if (gameId == 130000)
        {
            Add<星座_移民视图>();
        }
        // Must come before the Flow calls: they append to FlowControllerManager.Instance, which
        // its Awake sets as soon as Add activates it.
        Add<FlowControllerManager>();
        // The first argument names the controller's object, which GraphNodeLoader.OpenNode
        // matches; the rest become the graph's node names.
        Flow("修真", "修真首页", "道场");
        Flow("洪荒", "宫阙大阵", "宫阙稻田", "游戏登陆", "移民");
        Flow("二级视图控制器", "空节点");
        View("详情页", "法宝详情");
        View("详情页", "种族详情");
        View("主页面", "首页");
        Add<小提示视图>();
        Add<游戏登录视图>();
        Add<提示框视图>();
        Add<确认框视图>();
        var item = Add<MessagePopItem>("消息", i => i.MyText = i.gameObject.AddComponent<Text>());
        Add<新版冒泡消息控制器>(null, c => { c.PrefabItem = item; c.速率 = 0.1f; });
        // Stands in the scene as an object, so its own Start prints once on the first frame.
        var number = Add<DamageNumber>("冒泡");
        // DamageNumberManager.Show picks a prefab by object name, so this one is found as 冒泡.
        Add<DamageNumberManager>(null, m => m.Prefabs.Add(number));
    }

    static void Run(string[] words, string line)
    {
        if (words[0] == "event")
        {
            // Enum.Parse takes the member's name or its number, so event 天梯赛_天梯排行 and event 4 are
            // the same.
            var code = (SubEventCode)Enum.Parse(typeof(SubEventCode), words[1]);
            string json = words.Length > 2 ? Rest(line, 2) : "{}";
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                // The JSON root must be an object with byte-number keys, such as {"1": 3}; any
                // other root fails the cast and is logged.
                GameServer.Push((byte)code, (Dictionary<byte, object>)FromJson(document.RootElement));
            }
            return;
        }
        if (words[0] == "frames")
        {
            Frames(int.Parse(words[1]), words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 0.1f);
            return;
        }
        if (!"add set show call click press get".Split(' ').Contains(words[0]))
        {
            throw new ArgumentException("unknown command " + words[0]);
        }
        Type type = types.FirstOrDefault(t => t.Name == words[1]) ?? throw new TypeLoadException("no type " + words[1]);
        switch (words[0])
        {
            case "add":
                // A third word without '=' names the new object, as in add 提示框视图 dialog 标题=hi;
                // otherwise the object takes the type's name.
                bool named = words.Length > 2 && !words[2].Contains('=');
                Add(type, named ? words[2] : type.Name, c =>
                {
                    foreach (string pair in words.Skip(named ? 3 : 2))
                    {
                        // The pair is split at the first '=', so a value may itself hold '='; a
                        // pair with no '=' gives -1 and Substring throws.
                        int equals = pair.IndexOf('=');
                        Write(c, Member(type, pair.Substring(0, equals)), pair.Substring(equals + 1));
                    }
                });
                break;
            case "set":
                MemberInfo member = Member(type, words[2]);
                // Static members are written with a null target, others on the scene's component.
                Write(IsStatic(member) ? null : Scene(type), member, Rest(line, 3));
                break;
            case "show":
                Call(type, "OnShowStart", new string[0]);
                break;
            case "call":
                Call(type, words[2], words.Skip(3).ToArray());
                break;
            case "click":
                ((ICommand)Read(type, words[2])).Execute();
                break;
            case "press":
                ((Component)Scene(type)).GetComponent<UIButton>().Click();
                break;
            case "get":
                Print(type.Name + "." + words[2], Read(type, words[2]));
                break;
        }
    }

    static void Frames(int count, float deltaTime)
    {
        Watch();
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(deltaTime);
            Watch();
        }
    }

    /// <summary>
    /// Prints each bound property change of the scene's view models, subscribing as they appear.
    /// </summary>
    static void Watch()
    {
        foreach (GameObject go in Engine.Objects.ToList())
        {
            var model = go.GetComponent<BindableMonoBehaviour>();
            if (model != null && watched.Add(model))
            {
                model.PropertyChanged += Changed;
            }
        }
    }

    static void Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // The property is looked up by the raised name; with no such public property the value
        // prints as null. 小提示视图.ShowMessage("hi") prints 小提示视图.消息 = hi.
        object value = sender.GetType().GetProperty(e.PropertyName)?.GetValue(sender);
        Console.WriteLine(sender.GetType().Name + "." + e.PropertyName + " = " + Format(value));
    }

    /// <summary>
    /// The operation's name from parameter 0, then its arguments.
    /// </summary>
    static string Describe(Dictionary<byte, object> parameters)
    {
        var arguments = new Dictionary<byte, object>(parameters);
        arguments.Remove(0);
        // Parameter 0 holds the boxed short SendOperationEvent put there, so it unboxes as short
        // first. {0: 11, 1: 5} gives 修真_修炼 followed by the rest's description; TrimEnd drops the
        // space when nothing follows.
        return ((OperationEventCode)(short)parameters[0] + " " + GameServer.DefaultDescribe(arguments)).TrimEnd();
    }

    /// <summary>
    /// A new GameObject with that component; setup runs before it wakes, as a scene's saved fields
    /// are set.
    /// </summary>
    static Component Add(Type type, string name, Action<Component> setup)
    {
        var go = new GameObject(name);
        // An inactive object defers the new component's Awake, so setup's fields are in place when
        // SetActive(true) wakes it.
        go.SetActive(false);
        Component component = go.AddComponent(type);
        setup?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    static T Add<T>(string name = null, Action<T> setup = null) where T : Component
    {
        return (T)Add(typeof(T), name ?? typeof(T).Name, c => setup?.Invoke((T)c));
    }

    static void Flow(string name, params string[] nodes)
    {
        var controller = new GameObject(name).AddComponent<FlowController>();
        controller.flow = new FlowGraph();
        controller.flow.nodes.AddRange(nodes.Select(n => new FlowNode { nodeName = n }));
        FlowControllerManager.Instance.ControllerList.Add(controller);
    }

    static UIView View(string category, string name)
    {
        // View("详情页", "法宝详情") makes an object named 详情页/法宝详情 whose Id holds the two parts.
        return Add<UIView>(category + "/" + name, v => v.Id = new UIViewId { Category = category, Name = name });
    }

    static object Scene(Type type)
    {
        object found = typeof(Engine).GetMethod("Find").MakeGenericMethod(type).Invoke(null, null);
        return found ?? throw new InvalidOperationException("no " + type.Name + " in the scene");
    }

    static MemberInfo Member(Type type, string name)
    {
        return type.GetMember(name, MemberTypes.Field | MemberTypes.Property, All).FirstOrDefault()
            ?? throw new MissingMemberException(type.Name, name);
    }

    static bool IsStatic(MemberInfo member)
    {
        return member is FieldInfo field ? field.IsStatic : ((PropertyInfo)member).GetGetMethod(true).IsStatic;
    }

    /// <summary>
    /// A member path such as 我的名次, 主世界.升级按钮 or 排位赛列表[0].玩家名字; the first member is
    /// static or the scene's component's.
    /// </summary>
    static object Read(Type type, string path)
    {
        string[] parts = path.Split('.');
        object value = null;
        for (int i = 0; i < parts.Length; i++)
        {
            // 排位赛列表[0] becomes 排位赛列表[0 after TrimEnd, then splits into the pieces 排位赛列表 and 0.
            string[] pieces = parts[i].TrimEnd(']').Split('[');
            MemberInfo member = Member(type, pieces[0]);
            // Only the first part reads from the scene's component, or from no instance when the
            // member is static; later parts read from the previous value.
            object target = i > 0 || IsStatic(member) ? value : Scene(type);
            value = member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
            if (pieces.Length > 1)
            {
                value = ((IList)value)[int.Parse(pieces[1])];
            }
            // The next part is looked up on the value's runtime type; a null value makes the next
            // part throw.
            type = value?.GetType();
        }
        return value;
    }

    static void Write(object target, MemberInfo member, string text)
    {
        if (member is FieldInfo field)
        {
            field.SetValue(target, Parse(text, field.FieldType));
            return;
        }
        var property = (PropertyInfo)member;
        property.SetValue(target, Parse(text, property.PropertyType));
    }

    static void Call(Type type, string name, string[] args)
    {
        // Overloads are told apart by parameter count alone, and the first method with that name
        // and count wins, e.g. call 提示框视图 Show title text.
        MethodInfo method = type.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length)
            ?? throw new MissingMethodException(type.Name, name);
        object[] values = method.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray();
        method.Invoke(method.IsStatic ? null : Scene(type), values);
    }

    /// <summary>
    /// Text, a number, a bool, an enum (by name or number) or a named value such as Color's red; for
    /// a GameObject, the object of that name (made if absent); for a component, that object's
    /// component (added if absent).
    /// </summary>
    static object Parse(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
        {
            GameObject go = Engine.Objects.FirstOrDefault(o => o.name == text) ?? new GameObject(text);
            return type == typeof(GameObject) ? (object)go : go.GetComponent(type) ?? go.AddComponent(type);
        }
        // Only a public static property of the target type itself counts, so red on Color returns
        // Color.red.
        PropertyInfo named = type.GetProperty(text, BindingFlags.Public | BindingFlags.Static);
        if (named != null && named.PropertyType == type)
        {
            return named.GetValue(null);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An event's parameters: objects keyed by parameter number, arrays as lists, numbers as long or
    /// double.
    /// </summary>
    static object FromJson(JsonElement element)
    {
        // Keys parse as bytes, so "1" is key 1 and a non-numeric key throws. 3 becomes long 3 and
        // 2.5 becomes double 2.5, which GameUtils.TryReadDic then converts to the type a script
        // asks for.
        return element.ValueKind switch
        {
            JsonValueKind.Object => element.EnumerateObject().ToDictionary(p => byte.Parse(p.Name), p => FromJson(p.Value)),
            JsonValueKind.Array => element.EnumerateArray().Select(FromJson).ToList(),
            JsonValueKind.Number => element.TryGetInt64(out long whole) ? (object)whole : element.GetDouble(),
            JsonValueKind.String => element.GetString(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }

    static void Print(string label, object value)
    {
        if (value is IList list)
        {
            Console.WriteLine(label + ".Count = " + list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                Console.WriteLine(label + "[" + i + "] = " + Format(list[i]));
            }
            return;
        }
        Console.WriteLine(label + " = " + Format(value));
    }

    /// <summary>
    /// A value as printed: a list item with its bindable properties, a command by its type.
    /// </summary>
    static string Format(object value)
    {
        // Order matters: string comes before IEnumerable, since text is enumerable too. A
        // BindableObject shows its public properties recursively, e.g. {Message=hi} for a
        // 修真_战斗视图.MessageItemViewModel.
        return value switch
        {
            null => "null",
            string text => text,
            ICommand command => command.GetType().Name,
            BindableObject item => "{" + string.Join(", ", item.GetType().GetProperties().Select(p => p.Name + "=" + Format(p.GetValue(item)))) + "}",
            IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        };
    }

    /// <summary>
    /// The line's text after its first words.
    /// </summary>
    static string Rest(string line, int skip)
    {
        // The line splits into at most skip + 1 parts, with the last kept whole: set 提示框视图 标题 a b
        // with skip 3 gives a b, and fewer words give an empty string.
        string[] parts = line.Trim().Split((char[])null, skip + 1, StringSplitOptions.RemoveEmptyEntries);
        return parts.Length > skip ? parts[skip].Trim() : "";
    }
}
