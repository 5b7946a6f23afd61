using System.Collections.Generic;
using System.Linq;
using DamageNumbersPro;
using UnityEngine;

/// <summary>
/// Shows a pop-up number from one of its prefabs, found by name.
/// </summary>
public class DamageNumberManager : MonoBehaviour
{
    public static DamageNumberManager Instance;

    public List<DamageNumber> Prefabs = new List<DamageNumber>();

    void Awake()
    {
        Instance = this;
    }

    public static DamageNumber Show(string prefabName, Transform target, string text, float number)
    {
        var prefab = Instance.Prefabs.First(p => p.name == prefabName);
        var damageNumber = Instantiate(prefab, target);
        damageNumber.text = text;
        damageNumber.number = number;
        return damageNumber;
    }
}
