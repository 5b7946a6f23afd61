using UnityEngine;

/// <summary>
/// Shows Target only when the installed version code is below MinVersionCode, and the check runs
/// once at start.
/// </summary>
public class 最低版本控制器 : MonoBehaviour
{
    public int MinVersionCode;
    public GameObject Target;
    // Start is called before the first frame update
    void Start()
    {
        if (JavaManager.VersionCode < MinVersionCode)
        {
            Target.SetActive(true);
        }
        else
        {
            Target.SetActive(false);
        }
    }
}
