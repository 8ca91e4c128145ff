using System;
using System.Collections.Generic;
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
    public List<Save_Data> items = new List<Save_Data>();

    public void AddItem(Save_Data item)
    {
        items.Add(item);
    }
}

/// <summary>
/// Only DataState, Save_Data and List&lt;Save_Data&gt; may be rebuilt from a save file; any other
/// type name throws SerializationException.
/// </summary>
public class DataStateBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(DataState).FullName)
            return typeof(DataState);
        if (typeName == typeof(Save_Data).FullName)
            return typeof(Save_Data);
        // A generic list's type name embeds its element type's full name, so it is matched by
        // prefix plus containment.
        if (typeName.StartsWith("System.Collections.Generic.List`1") && typeName.Contains(typeof(Save_Data).FullName))
            return typeof(List<Save_Data>);

        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}

public class SerializatorBinary
{
    public static void SaveBinary(DataState state, string dataPath)
    {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create overwrites any existing profile file.
        FileStream stream = new FileStream(dataPath, FileMode.Create);
        bf.Serialize(stream, state);
        stream.Close();
    }

    public static DataState LoadBinary(string dataPath)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new DataStateBinder();
        // FileMode.Open throws FileNotFoundException when no save file exists yet.
        FileStream stream = new FileStream(dataPath, FileMode.Open);

        DataState data = (DataState)bf.Deserialize(stream);
        stream.Close();
        return data;
    }
}


public class Save_Util : MonoBehaviour
{
    [SerializeField] private string fileName = "Profile.bin";
    
            
    private void Awake()
    {
        // Called in Awake so the file name is set before any Start method in the scene runs.
        Save_Load.Initialize(fileName);
        DontDestroyOnLoad(transform.gameObject);
    }
    
    private void OnApplicationQuit()
    {
    }
}
