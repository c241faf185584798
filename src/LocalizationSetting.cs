/*
 * Looks up a short message by id in a fixed two-column table, picking the Chinese column when the
 * settings language is Chinese or ChineseSimplified and the English one otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using TORVILOR;

public class LocalizationSetting
{
    public static readonly LocalizationSetting Instance = new LocalizationSetting();

    // id: { English, Chinese }
    private Dictionary<string, string[]> m_Texts = new Dictionary<string, string[]>()
    {
        { "1030", new string[] { "No network connection", "网络未连接" } },
        { "1032", new string[] { "The video is not ready yet", "视频还没有准备好" } },
    };

    public string GetString(string id)
    {
        SystemLanguage language = SettingReader.ScriptableObject.Language;
        bool chinese = language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified;
        // The language is read on every call; an id missing from the table makes the indexer throw
        // KeyNotFoundException.
        return m_Texts[id][chinese ? 1 : 0];
    }
}
