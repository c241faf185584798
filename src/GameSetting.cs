public class GameSetting
{
    public enum ePlatform
    {
        Google = 0,
        Amazon = 1,
    }

    /// <summary> The store this build ships to. </summary>
    public static ePlatform AppPlatform = ePlatform.Google;

    /// <summary> Builds for store review. </summary>
    public static bool IsAuditPackage = false;
}
