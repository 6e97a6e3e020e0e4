/*
 * Serializable record of one generated room: its type string, index, position, and whether it
 * currently exists in the scene.
 */
using UnityEngine;

[System.Serializable]
public class RoomInfo 
{
    public string RoomType;
    public int RoomInd;
    public float coordX;
    public float coordY;
    public float coordZ;
    /// <summary>
    /// RoomsDestroyer clears IsExist when it destroys the room's object.
    /// </summary>
    public bool IsExist;
    public RoomInfo(string type, int ind, float x, float y, float z, bool existance)
    {
        this.RoomType = type;
        this.RoomInd = ind;
        this.coordX = x;
        this.coordY = y;
        this.coordZ = z;
        this.IsExist = existance;
    }
}
