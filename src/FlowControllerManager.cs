using System.Collections.Generic;
using Doozy.Runtime.Nody;
using UnityEngine;

/// <summary>
/// Holds the scene's flow controllers, found by name.
/// </summary>
public class FlowControllerManager : MonoBehaviour
{
    public static FlowControllerManager Instance;

    public List<FlowController> ControllerList = new List<FlowController>();

    void Awake()
    {
        Instance = this;
    }
}
