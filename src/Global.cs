/// <summary>
/// Static values shared by all scripts; the boss script sets BossRoom, CameraType and
/// FirstBossDeath, and the parallax layers read CameraType and BossRoom.
/// </summary>
public class Global
{
    public static float music;
    public static float sound;
    public static float mastervolume;
    public static float x;
    public static float y;
    public static int location;
    public static int Floor = 9;
    public static int FloorDefault = 9;
    public static int health;
    public static bool BW;
    public static int CameraType;
    public static bool BossRoom;
    public static bool FirstBossDeath;
}
