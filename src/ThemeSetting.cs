/// <summary>
/// One shared instance holding the default theme, whose key is Theme_Default.
/// </summary>
public class ThemeSetting
{
    public static readonly ThemeSetting Instance = new ThemeSetting();

    public Theme DefaultTheme = new Theme() { Key = "Theme_Default" };

    public class Theme
    {
        public string Key;
    }
}
