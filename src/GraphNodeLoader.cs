using System.Linq;

/// <summary>
/// Opens a node of one of the scene's flows.
/// </summary>
public static class GraphNodeLoader
{
    public static void OpenNode(string flowName, string nodeName)
    {
        var controller = FlowControllerManager.Instance.ControllerList.FirstOrDefault(p => p.name == flowName);
        controller.flow.SetActiveNodeByName(nodeName);
    }
}
