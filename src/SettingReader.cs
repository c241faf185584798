using UnityEngine;

namespace TORVILOR
{
    public class SettingReader
    {
        /// <summary> The project's settings object. </summary>
        public static Setting ScriptableObject = new Setting();

        public class Setting
        {
            public SystemLanguage Language = SystemLanguage.English;
        }
    }
}
