/*
 * Loads a Resources text asset, given by path without extension, and parses it into T with
 * JsonUtility. An empty path logs a warning and returns null.
 */
using UnityEngine;

public static class ConfigManagerByJson
{
    public static T AnalysisJson<T>(string jsonPath) where T : class
    {
        if (string.IsNullOrEmpty(jsonPath))
        {
            Debug.LogWarning("jsonPath IsNullOrEmpty");
            return null;
        }

        T _data = null;
        try
        {
            TextAsset _textAsset = Resources.Load<TextAsset>(jsonPath);
            _data = JsonUtility.FromJson<T>(_textAsset.text);
        }
        catch
        {
            // A missing asset (a null TextAsset makes reading text throw) or bad JSON surfaces
            // only as this generic exception, and the original cause is dropped.
            throw new System.Exception("JSon解析出错！ConfigManagerByJson/AnalysisJson");
        }

        return _data;
    }
}
