using System.Collections.Generic;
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
