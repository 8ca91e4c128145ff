/*
 * Keeps string key-value pairs in memory and writes them to one binary file with BinaryFormatter.
 * Save_Util calls Save_Load.Initialize on Awake, which loads the file if it exists. The typed
 * getters and setters then convert values to and from invariant-culture strings in the shared
 * _state list. Nothing reaches disk until SaveToDisk is called. Loading goes through
 * DataStateBinder, which maps only DataState, Save_Data and their list type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class Save_Data
{
    public string Key { get; set; }
    public string Value { get; set; }

    public Save_Data()
    {

    }

    public Save_Data(string key, string value)
    {
        Key = key;
        Value = value;
    }
}

[Serializable]
public class DataState
{
    /// <summary>
    /// Save_Load matches keys by linear search and takes the first match, so if a file holds a key
    /// twice, only its first entry is read or updated.
    /// </summary>
    public List<Save_Data> items = new List<Save_Data>();

    public void AddItem(Save_Data item)
    {
        items.Add(item);
    }
}

public class DataStateBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(DataState).FullName)
            return typeof(DataState);
        if (typeName == typeof(Save_Data).FullName)
            return typeof(Save_Data);
        // A generic type name carries its type argument's name in brackets after List`1, which is
        // how this test picks out the item list.
        if (typeName.StartsWith("System.Collections.Generic.List`1") && typeName.Contains(typeof(Save_Data).FullName))
            return typeof(List<Save_Data>);

        // Any other type name stops deserialization with this exception, which neither LoadBinary
        // nor Initialize catches.
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

public class SerializatorBinary
{
    public static void SaveBinary(DataState state, string dataPath)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create overwrites an existing file, so each save replaces the whole file with
        // the current state.
        FileStream stream = new FileStream(dataPath, FileMode.Create);
        bf.Serialize(stream, state);
        stream.Close();
    }

    public static DataState LoadBinary(string dataPath)
    {
        // FileMode.Open throws when the file is missing, which is why Initialize checks
        // File.Exists before calling this.
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new DataStateBinder();
        using FileStream stream = new FileStream(dataPath, FileMode.Open);

        DataState data = (DataState)bf.Deserialize(stream);
        stream.Close();
        return data;
    }
}


/// <summary>
/// Key-value store of profiles and settings, kept in one file in persistentDataPath.
/// </summary>
public static class Save_Load
{
    /// <summary>
    /// Set only by Initialize, so calling SaveToDisk before Initialize passes a null path to the
    /// file stream, which throws.
    /// </summary>
    static string _path;
    /// <summary>
    /// Starts empty, so reads and writes work before Initialize, but Initialize replaces this
    /// object and drops anything set earlier.
    /// </summary>
    static DataState _state = new DataState();

    /// <summary>
    /// Reads the file when there is one; a missing key reads as its type's default.
    /// </summary>
    public static void Initialize(string fileName)
    {
        _path = Path.Combine(Application.persistentDataPath, fileName);
        _state = File.Exists(_path) ? SerializatorBinary.LoadBinary(_path) : new DataState();
    }

    public static void SaveToDisk()
    {
        SerializatorBinary.SaveBinary(_state, _path);
    }

    public static bool HasKey(string key)
    {
        return Find(key) != null;
    }

    public static void SetString(string key, string value)
    {
        Save_Data item = Find(key);
        // Updating in place means writes through here never add a second entry for a key.
        if (item != null)
            item.Value = value;
        else
            _state.AddItem(new Save_Data(key, value));
    }

    public static string GetString(string key)
    {
        Save_Data item = Find(key);
        return item != null ? item.Value : null;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetInt(string key)
    {
        // A missing key gives 0. A stored value that is not an integer string makes int.Parse
        // throw.
        return HasKey(key) ? int.Parse(GetString(key), CultureInfo.InvariantCulture) : 0;
    }

    public static void SetFloat(string key, float value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static float GetFloat(string key)
    {
        return HasKey(key) ? float.Parse(GetString(key), CultureInfo.InvariantCulture) : 0;
    }

    public static void SetBool(string key, bool value)
    {
        // bool.ToString gives "True" or "False", and bool.Parse reads these back ignoring case.
        SetString(key, value.ToString());
    }

    public static bool GetBool(string key)
    {
        return HasKey(key) && bool.Parse(GetString(key));
    }

    static Save_Data Find(string key)
    {
        return _state.items.Find(item => item.Key == key);
    }
}

public class Save_Util : MonoBehaviour
{
    [SerializeField] private string fileName = "Profile.bin";
    
            
    private void Awake()
    {
        // DontDestroyOnLoad keeps this object across scene loads, so Initialize runs in this Awake
        // only.
        Save_Load.Initialize(fileName);
        DontDestroyOnLoad(transform.gameObject);
    }
    
    private void OnApplicationQuit()
    {
    }
}
