/*
 * Keeps stage data as a static dictionary of command names to values, and converts it to and from
 * text of the form key=value&key=value. Data can be downloaded to a file, loaded from a file under
 * persistentDataPath or from a bundled resource, read and changed with GetData and SetData, then
 * written back sorted by key with Create. Every load clears the dictionary first, so it holds only
 * the last source read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class DataFile : MonoBehaviour
{
    private static Encoding encoding = new UTF8Encoding(false);
    /// <summary>
    /// Shared by all static methods. It is filled only by the load methods and SetData.
    /// </summary>
    private static Dictionary<string, string> mapinfo = new Dictionary<string, string>();

    public static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    public static IEnumerator StageDownLoad(string url)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            try
            {
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("ロード成功 : " + www.text);
                    if (!string.IsNullOrEmpty(www.text))
                    {
                        string path = Application.persistentDataPath + "/StageData/StageData.txt";
                        string dir = Path.GetDirectoryName(path);
                        if (!Directory.Exists(dir))
                        {
                            Directory.CreateDirectory(dir);
                        }
                        // Trailing '&' and spaces are dropped so the last entry is not followed by
                        // an empty one.
                        File.WriteAllText(path, www.text.TrimEnd('&', ' '), encoding);
                    }
                }
                else
                {
                    Debug.LogWarning("エラー : " + www.error);
                    // On a failed download nothing is written, and any existing file stays.
                    yield break;
                }
            }
            catch (FileNotFoundException fnfe)
            {
                Debug.LogException(fnfe);
                yield break;
            }
            catch (Exception err)
            {
                Debug.LogException(err);
                yield break;
            }
        }
        yield return null;
    }

    public static void DataLoad()
    {
        string path = Application.persistentDataPath + "/StageData/StageData.txt";
        string dir = Path.GetDirectoryName(path);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        DataLoad(path);
    }

    public static void StandaloneDataLoad()
    {
        mapinfo.Clear();
        var textasset = Resources.Load("StageData") as TextAsset;
        var loadStrings = textasset.text.Split('&');
        for (int i = 0; i < loadStrings.Length; i++)
        {
            // Each '&' segment must contain '='. A segment without one throws, and a repeated key
            // throws from Add. Only the text between the first and second '=' is kept as the
            // value.
            string key = loadStrings[i].Split('=')[0];
            string value = loadStrings[i].Split('=')[1];
            mapinfo.Add(key, value);
            Debug.Log("Load C = " + key + " : D = " + value);
        }
    }

    public static void DataLoad(string path)
    {
        if (!File.Exists(path))
        {
            // A missing file is created empty, so a first run loads no entries rather than
            // failing.
            File.WriteAllText(path, string.Empty, encoding);
        }
        mapinfo.Clear();
        using (StreamReader sr = new StreamReader(path, encoding))
        {
            try
            {
                while (sr.Peek() >= 0)
                {
                    var line = sr.ReadLine();
                    Debug.Log(" ロード ");
                    // Each line is parsed on its own, so entries may be spread over several lines.
                    // An empty line has no '=' and throws.
                    string[] loadStrings = line.Split('&');
                    for (int i = 0; i < loadStrings.Length; i++)
                    {
                        string key = loadStrings[i].Split('=')[0];
                        string value = loadStrings[i].Split('=')[1];
                        mapinfo.Add(key, value);
                        Debug.Log("Load C = " + key + " : D = " + value);
                    }
                }
            }
            catch (FileNotFoundException fnfe)
            {
                Debug.LogWarning(fnfe.ToString());
            }
        }
    }

    public static void Create()
    {
        string path = string.Empty;
        // Copying into a SortedDictionary writes the entries in key order. Example: {b=2, a=1}
        // becomes "a=1&b=2&", and the trailing '&' is then trimmed to give "a=1&b=2".
        SortedDictionary<string, string> sortedDic = new SortedDictionary<string, string>(mapinfo);
        StringBuilder data = new StringBuilder();
        foreach (KeyValuePair<string, string> item in sortedDic)
        {
            data.Append(item.Key.ToString());
            data.Append("=");
            data.Append(item.Value.ToString());
            data.Append("&");
        }
        path = Application.persistentDataPath + "/StageData/StageData.txt";
        string dir = Path.GetDirectoryName(path);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(path, data.ToString().TrimEnd('&', ' ', '\n', ','), encoding);
    }

    public static void CommandInfo()
    {
        foreach (string key in mapinfo.Keys)
        {
            Debug.Log("Key=" + key);
            Debug.Log("Data=" + mapinfo[key].ToString());
        }
    }

    public static string GetData(string command)
    {
        string info = string.Empty;
        // An unknown command yields an empty string rather than throwing.
        if (mapinfo.ContainsKey(command))
        {
            info = mapinfo[command].ToString();
        }
        return info;
    }

    public static int GetDataCount()
    {
        return mapinfo.Count;
    }

    public static void SetData(string command, string data)
    {
        // Adds a new command or overwrites the old value, so unlike the loaders it never throws on
        // a repeated key.
        if (!mapinfo.ContainsKey(command))
        {
            mapinfo.Add(command, data);
        }
        else
        {
            mapinfo[command] = data;
        }
    }
}
