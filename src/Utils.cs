using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Helpers: the look angle clamp, and the binary serialisation of the saves, kept base64 in
/// PlayerPrefs on the device and as bytes in a cloud snapshot.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Brings the angle back within one turn either way, then clamps it to min..max.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

#pragma warning disable SYSLIB0011 // BinaryFormatter carries the saves' protected fields and 2-D arrays

    /// <summary>
    /// The bytes of the object, or null when it can't be serialised.
    /// </summary>
    public static byte[] Save<T>(T obj)
    {
        try
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }
        catch (Exception e)
        {
            Debug.Log("Utils.Save: " + e.Message);
            return null;
        }
    }

    public static T Load<T>(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }

#pragma warning restore SYSLIB0011

    /// <summary>
    /// Stores the object in PlayerPrefs under key, as base64 text.
    /// </summary>
    public static void Save<T>(string key, T obj)
    {
        byte[] data = Save<T>(obj);
        if (data != null)
            PlayerPrefs.SetString(key, Convert.ToBase64String(data));
    }

    public static T Load<T>(string base64)
    {
        return Load<T>(Convert.FromBase64String(base64));
    }
}
