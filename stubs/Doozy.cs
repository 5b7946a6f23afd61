// Stand-in for Doozy UI Manager (only the members the game scripts call).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Doozy.Runtime.UIManager
{
    public class UIBehaviour
    {
        public enum Name
        {
            PointerClick,
            PointerDown,
            PointerUp,
            PointerEnter,
            PointerExit,
            Selected,
            Deselected,
            Submit
        }

        public UnityEvent Event = new UnityEvent();

        public Name name { get; set; }
    }

    public class UIBehaviours
    {
        private readonly List<UIBehaviour> _behaviours = new List<UIBehaviour>();

        public UIBehaviour AddBehaviour(UIBehaviour.Name name)
        {
            UIBehaviour behaviour = GetBehaviour(name);
            if (behaviour == null)
            {
                behaviour = new UIBehaviour();
                behaviour.name = name;
                _behaviours.Add(behaviour);
            }
            return behaviour;
        }

        public UIBehaviour GetBehaviour(UIBehaviour.Name name)
        {
            foreach (UIBehaviour behaviour in _behaviours)
            {
                if (behaviour.name == name)
                {
                    return behaviour;
                }
            }
            return null;
        }
    }
}

namespace Doozy.Runtime.UIManager.Components
{
    public class UIButton : MonoBehaviour
    {
        public UIBehaviours behaviours = new UIBehaviours();

        public void Click()
        {
            Console.WriteLine("UIButton " + gameObject.name + ": click");
            UIBehaviour behaviour = behaviours.GetBehaviour(UIBehaviour.Name.PointerClick);
            if (behaviour != null)
            {
                behaviour.Event.Invoke();
            }
        }
    }
}

namespace Doozy.Runtime.UIManager.Containers
{
    public class UIViewId
    {
        public string Category;
        public string Name;
    }

    public class UIView : MonoBehaviour
    {
        public static List<UIView> database = new List<UIView>();

        public UIViewId Id = new UIViewId();

        public bool isVisible { get; private set; }

        void Awake()
        {
            if (!database.Contains(this))
            {
                database.Add(this);
            }
        }

        /// <summary>
        /// Show and Hide here only print a line and set isVisible at once. Doozy's UIView plays its
        /// show and hide animations, with the callbacks tied to them; none of that happens in this
        /// stub.
        /// </summary>
        public void Show()
        {
            Console.WriteLine("UIView " + Id.Category + "/" + Id.Name + ": show");
            isVisible = true;
        }

        public void Hide()
        {
            Console.WriteLine("UIView " + Id.Category + "/" + Id.Name + ": hide");
            isVisible = false;
        }
    }
}

namespace Doozy.Runtime.Signals
{
    public class Signal
    {
        /// <summary>
        /// In this stub the signal is only printed and the call always returns true. No stream or
        /// receiver ever gets it, unlike Doozy, where the stream's listeners are notified.
        /// </summary>
        public static bool Send(string streamCategory, string streamName, string message = "")
        {
            string line = "Signal " + streamCategory + "/" + streamName;
            if (!string.IsNullOrEmpty(message))
            {
                line += " \"" + message + "\"";
            }
            Console.WriteLine(line);
            return true;
        }
    }
}

namespace Doozy.Runtime.Nody
{
    public class FlowNode
    {
        public string nodeName;
    }

    public class FlowGraph
    {
        public List<FlowNode> nodes = new List<FlowNode>();

        public FlowNode activeNode { get; private set; }

        public FlowNode GetNodeByName(string nodeName)
        {
            foreach (FlowNode node in nodes)
            {
                if (node != null && node.nodeName == nodeName)
                {
                    return node;
                }
            }
            return null;
        }

        public bool SetActiveNodeByName(string nodeName)
        {
            FlowNode node = GetNodeByName(nodeName);
            if (node == null)
            {
                return false;
            }
            activeNode = node;
            Console.WriteLine("FlowGraph: " + nodeName);
            return true;
        }
    }

    public class FlowController : MonoBehaviour
    {
        public FlowGraph flow;
    }
}

namespace Doozy.Runtime.Common.Extensions
{
    internal static class CommonExtensionsNamespace
    {
    }
}
