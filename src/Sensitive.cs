/*
 * Checks usernames against a word list fetched from URLpath. LoadJson must run as a coroutine
 * first: it parses the JSON reply into GameStatus, Base64-decodes its data field as UTF-8 and
 * splits it on '|'. The resulting list is what QuerySensitive searches.
 */
using System.Collections;
using System.Text;
using UnityEngine;

[System.Serializable]
public class GameStatus
{
    public int code;
    public string msg;
    public string data;
}
public class Sensitive : MonoBehaviour
{
    public string URLpath;
    private string[] decodeSplit;
    /// <summary>
    /// Returns 2 while no list is loaded, 1 if the name contains any entry, else 0; with entries
    /// "ab" and "cd", "xaby" gives 1. An empty entry matches every name.
    /// </summary>
    public int QuerySensitive(string username)
    {
        if (decodeSplit != null)
        {
            foreach (string str in decodeSplit)
            {
                if (username.Contains(str))
                {
                    return 1;
                }
            }
            return 0;
        }
        return 2;
    }
    public IEnumerator LoadJson()
    {
        WWW result = new WWW(URLpath);
        yield return result;
        // On a failed request decodeSplit keeps its previous value.
        if (result.error != null)
        {
            Debug.Log("Error");
            result.Dispose();
            yield break;
        }
        else
        {
            GameStatus gameStatus = JsonUtility.FromJson<GameStatus>(result.text);
            result.Dispose();
            string sensitive = DecodeBase64(Encoding.UTF8, gameStatus.data);
            decodeSplit = sensitive.Split('|');
            yield break;
        }

    }
    public static string DecodeBase64(Encoding encode, string source)
    {
        string decode = "";
        byte[] bytes = System.Convert.FromBase64String(source);
        try
        {
            decode = encode.GetString(bytes);
        }
        catch
        {
            // If text decoding throws, the raw source is returned instead.
            decode = source;
        }
        return decode;
    }
}
