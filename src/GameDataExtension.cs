/*
 * Static loader for game settings and text. LoadXML loads the GameSetting asset and fetches a
 * remote XML parameter document into param, logging success or failure. LoadSetting loads the
 * asset from the Resources root when it is still missing. The two text loaders push every
 * TextAsset under a Resources folder into the matching TextData. The parse helpers read the first
 * node matching an XPath from param, strip whitespace and convert it. Data, param and IsLoad are
 * shared by all of these methods.
 */
using System.Xml;
using System.IO;

using UnityEngine;
using System.Text;
using System.Linq;
using System;

public class GameDataExtension
{
    public static GameSetting Data { get; private set; }

    /// <summary>
    /// A null XmlResolver keeps the document from resolving external resources such as a DTD while
    /// it loads.
    /// </summary>
    static XmlDocument param = new XmlDocument { XmlResolver = null };

    static string path = "http://gamedata.example/fighter/params.php";

    public static bool IsLoad { get; private set; }

    public static void LoadXML()
    {
        if(IsLoad)
        {
            return;
        }

        Data = Resources.Load<GameSetting>("Settings/GameSetting");

        Debug.Log(Data != null ? "GameSetting------->読み込み成功" : "GameSetting------->読み込み失敗");
        Debug.Log("param-------->" + param);

        try
        {
            // IsLoad is set before the download, so after a failed fetch later LoadXML calls still
            // return at once and only the error is logged.
            IsLoad = true;
            param.Load(path);

            SetGameData();

            StringBuilder sb = new StringBuilder();
            sb.Append(Path.GetFileName(path));
            sb.Append("------->読み込み成功");
            Debug.Log(sb.ToString());
        }
        catch (Exception e)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(e.Message);
            sb.Append(Path.GetFileName(path));
            sb.Append("------->読み込み失敗");
            Debug.LogError(sb.ToString());
        }
    }

    public static void LoadSetting()
    {
        // LoadSetting returns early once LoadXML has set IsLoad, unless that asset load failed.
        if(IsLoad && Data != null)
        {
            return;
        }

        // This tries a different path from LoadXML ("GameSetting" rather than
        // "Settings/GameSetting"), and it also runs when IsLoad is already true but the first load
        // left Data null.
        if(Data == null )
        {
            Data = Resources.Load<GameSetting>("GameSetting");
            Debug.Log(Data != null ? "GameSetting------->読み込み成功" : "GameSetting------->読み込み失敗");
            IsLoad = true;
        }
    }

    public static void LoadResourceStageText(string path)
    {
        LoadSetting();

        // Each asset becomes one TextData.Data entry, so an entry's index in the list is its
        // position in the array LoadAll returns.
        var textassets = Resources.LoadAll<TextAsset>(path);
        for(int i = 0; i < textassets.Length; i++)
        {
            // Joining a line that starts with '+' onto the previous one lets one value span
            // several lines, because TextData splits on '\n' first and on '+' later. For example
            // "k=a,b,c,d,e\n+f,g,h,i,j" becomes "k=a,b,c,d,e+f,g,h,i,j".
            Data.StageText.WriteData(textassets[i].text.Replace("\n+", "+"));
        }
    }

    public static void LoadResourceCommonText(string path) 
    {
        LoadSetting();

        var textassets = Resources.LoadAll<TextAsset>(path);
        for (int i = 0; i < textassets.Length; i++)
        {
            Data.CommonText.WriteData(textassets[i].text.Replace("\n+", "+"));
        }
    }

    static void SetGameData()
    {

    }

    static void SetTapData()
    {

    }

    /// <summary>
    /// Joins the parts in order with no separator, and no arguments give an empty string.
    /// </summary>
    static string TagCreate(params string[] tags)
    {
        StringBuilder sb = new StringBuilder();

        for(int i = 0; i < tags.Length; i++)
        {
            sb.Append(tags[i]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Only the first node matching the XPath is used. TryParse leaves 0 when the text does not
    /// parse, so " 1 2 " becomes "12" and then 12, while "abc" gives 0.
    /// </summary>
    static decimal DecimalParse(string tag)
    {
        string text = Replace(param.SelectNodes(tag)[0].InnerText);
        decimal value = new decimal();
        decimal.TryParse(text, out value);
        return value;
    }
    static float SingleParse(string tag)
    {
        string text = Replace(param.SelectNodes(tag)[0].InnerText);
        float value = 0;
        float.TryParse(text, out value);
        return value;
    }
    static int IntParse(string tag)
    {
        string text = Replace(param.SelectNodes(tag)[0].InnerText);
        int value = 0;
        int.TryParse(text, out value);
        return value;
    }
    static string StringParse(string tag)
    {
        return Replace(param.SelectNodes(tag)[0].InnerText);
    }

    static decimal[] DecimalParses(string tag)
    {
        // After stripping, the text is split on commas and each failed entry stays 0, so "1, x,3"
        // becomes [1, 0, 3].
        string[] texts = Replace(param.SelectNodes(tag)[0].InnerText).Split(',');
        decimal[] result = new decimal[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            decimal.TryParse(texts[i], out result[i]);
        }
        return result;
    }
    static float[] SingleParses(string tag)
    {
        string[] texts = Replace(param.SelectNodes(tag)[0].InnerText).Split(',');
        float[] result = new float[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            float.TryParse(texts[i], out result[i]);
        }
        return result;
    }
    static int[] IntParses(string tag)
    {
        string[] texts = Replace(param.SelectNodes(tag)[0].InnerText).Split(',');
        int[] result = new int[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            int.TryParse(texts[i], out result[i]);
        }
        return result;
    }
    static string[] StringParses(string tag)
    {
        return Replace(param.SelectNodes(tag)[0].InnerText).Split(',');
    }
    static string Replace(string text)
    {
        // Removes newline, ASCII space, ideographic space (U+3000) and tab everywhere in the text,
        // not just at the ends.
        return text.Replace("\n", string.Empty).Replace(" ", string.Empty).Replace("\u3000", string.Empty).Replace("\t", string.Empty);
    }

}
