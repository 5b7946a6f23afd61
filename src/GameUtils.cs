using System;
using System.Collections.Generic;
using Hope.Common.Code;
using MongoDB.Bson;
using UnityEngine;

/// <summary>
/// Reads the typed values out of the parameter dictionaries that server events carry.
/// </summary>
public static class GameUtils
{
    /// <summary>
    /// False and default when the key is absent; otherwise the value itself when it is a T, an
    /// enum from its number, an ObjectId from its string, and other values through Convert.
    /// </summary>
    public static bool TryReadDic<T>(this Dictionary<byte, object> dic, byte key, out T value)
    {
        value = default;
        if (dic == null || !dic.TryGetValue(key, out var raw) || raw == null)
        {
            return false;
        }
        if (raw is T t)
        {
            value = t;
        }
        else if (typeof(T).IsEnum)
        {
            value = (T)Enum.ToObject(typeof(T), raw);
        }
        else if (typeof(T) == typeof(ObjectId))
        {
            value = (T)(object)ObjectId.Parse(raw.ToString());
        }
        else
        {
            value = (T)Convert.ChangeType(raw, typeof(T));
        }
        return true;
    }

    public static Dictionary<byte, object> ToDic(this Dictionary<byte, object> dic)
    {
        return new Dictionary<byte, object>(dic);
    }

    public static Color ToQualityColor(this QualityTypeCode quality)
    {
        switch (quality)
        {
            case QualityTypeCode.绿色: return Color.green;
            case QualityTypeCode.蓝色: return Color.blue;
            case QualityTypeCode.红色: return Color.red;
            default: return Color.white;
        }
    }
}
