/// <summary>
/// One shared instance holding the default skin, keyed Skin_Default.
/// </summary>
public class SkinSetting
{
    public static readonly SkinSetting Instance = new SkinSetting();

    public Skin DefaultSkin = new Skin() { Key = "Skin_Default" };

    public class Skin
    {
        public string Key;
    }
}
