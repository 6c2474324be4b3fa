/*
 * Loads key and text pairs from the Language JSON resource into a dictionary in Awake and sets the
 * singleton there, so lookups work only after that Awake. getText returns the stored text for a
 * key.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 语言管理器
/// </summary>
public class LanguageManager : MonoBehaviour
{
    Dictionary<string, string> _languageList;

    static LanguageManager single;

    public static LanguageManager Instanse()
    {
        return single;
    }

    void Awake()
    {
        single = this;

        _languageList = new Dictionary<string, string>();

        TextAsset ta = Resources.Load<TextAsset>("Data/Language");
        List<LanguageTextConfig> content = JsonMapper.ToObject<List<LanguageTextConfig>>(ta.text);

        
        for(int i = 0;i<content.Count;i++)
        {
            LanguageTextConfig oneContent = content[i];

            // Assigning through the indexer means a repeated key keeps its last text instead of
            // throwing.
            _languageList[oneContent.key] = oneContent.text;

        }


    }
    /// <summary>
    /// 匹配本地文字原则
    /// </summary>
    /// <param name="key"></param>
    public string getText(string key)
    {
        if(_languageList.ContainsKey(key)) // 直接查找
        {
            return _languageList[key];
        }
        else
        {
            //没找到直接返回原文字
            return key;
        }
    }

}
