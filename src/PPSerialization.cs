/*
 * Stores serializable objects in PlayerPrefs by running them through BinaryFormatter and saving
 * the bytes as a Base64 string under a key. Load reverses this and returns null when the key holds
 * nothing. intLoad and floatLoad wrap it for numbers and write 0 on first use, so later loads find
 * a value.
 */
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PPSerialization
{
    public static BinaryFormatter binaryFormatter = new BinaryFormatter();
    public static void Save(string saveTag, object obj) {
        MemoryStream mStream = new MemoryStream();
        binaryFormatter.Serialize(mStream, obj);
        string outputConvert = Convert.ToBase64String(mStream.ToArray());
        PlayerPrefs.SetString(saveTag, outputConvert);
    }

    public static object Load(string saveTag){
        string inputData = PlayerPrefs.GetString(saveTag);
        if (inputData == string.Empty)
            return null;
        MemoryStream mStream = new MemoryStream(Convert.FromBase64String(inputData));
        return binaryFormatter.Deserialize(mStream);
    }
    public static int intLoad(string t){
        int x = 0;
        if (PlayerPrefs.HasKey(t))
        {
            // The cast requires the stored object to be a boxed int; a key saved with another type
            // throws here.
            x = (int)Load(t);
        }
        else
        {
            Save(t, x);
        }
        return x;
    }
    public static float floatLoad(string t){
        float x = 0;
        if (PlayerPrefs.HasKey(t))
        {
            x = (float)Load(t);
        }
        else
        {
            Save(t, x);
        }
        return x;
    }
}
