using System.Collections.Generic;

/// <summary>
/// The game's texts, from key-TAB-text rows of the language file.
/// </summary>
public class LocalizationManager
{
    private const string LANGUAGE_FILE = "Localization/zh-TW";

    public static readonly LocalizationManager instance = new LocalizationManager();

    private readonly Dictionary<string, string> m_texts = new Dictionary<string, string>();

    private LocalizationManager()
    {
        foreach (string[] row in TableManager.ReadRows(LANGUAGE_FILE))
        {
            m_texts[row[0]] = row[1];
        }
    }

    /// <summary>
    /// With p_newLine, each \n written in the file becomes a line break.
    /// </summary>
    public string GetString(string p_key, bool p_newLine)
    {
        return p_newLine ? m_texts[p_key].Replace("\\n", "\n") : m_texts[p_key];
    }
}
