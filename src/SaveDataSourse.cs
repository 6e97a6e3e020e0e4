using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveDataSourse : MonoBehaviour {
    /// <summary>
    /// Serialized with BinaryFormatter, so renaming or retyping fields breaks existing save files.
    /// </summary>
    [System.Serializable]
    public class SaveStat
    {
        public List<RoomInfo>[] MapInfGlobal;
        public int MapInfGlobalIndex, floors, location, health;
        public float x, y;
        public bool BW;
    }
}

/// <summary>
/// Save and settings files may come from anyone, so BinaryFormatter may make from them only the
/// types that the game writes there; any other type ends the read as a broken file.
/// </summary>
public class SaveBinder : SerializationBinder
{
    private Type[] allowed;

    public SaveBinder(params Type[] allowed)
    {
        this.allowed = allowed;
    }

    public override Type BindToType(string assemblyName, string typeName)
    {
        foreach (Type type in allowed)
        {
            if (type.FullName == typeName) return type;
        }
        throw new SerializationException("Unexpected type in a save file: " + typeName);
    }
}
