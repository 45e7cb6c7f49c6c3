/*
 * Parses dialogue text into a nested structure. A TextData holds one Data per file, each Data maps
 * a key from a "key=value" line to a Content, and each Content splits its value on '+' into Lines
 * of five comma-separated fields. GetText picks a Data by scene ID or stage index and, if that
 * lookup throws, retries on the last Data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class TextData
{
    public enum DataType
    {
        Common,

        Stage
    }

    [SerializeField]
    List<Data> data = new List<Data>();

    public List<Data> GetData { get { return data; } }
    public class Data
    {
        public class Content
        {
            public enum SoundType
            {
                BGM,
                SE
            }

            public class Line
            {
                public string platename { get; private set; }

                public string face { get; private set; }

                public TextPlate.PointType pointtype { get; private set; }

                public TextPlate.PlateType platetype { get; private set; }

                public string text { get; private set; }

                /// <summary>
                /// The parser leaves these hooks unset, so callers attach them after loading.
                /// </summary>
                public Func<IEnumerator> ClickEvent { get; set; }

                public Action LinestartAction { get; set; }

                public Action LineendAction { get; set; }

                public Func<IEnumerator> LineendCoroutine { get; set; }

                public bool IsLine { get; set; }

                public Action ClickActionEvent { get; set; }

                public Line(string _platename, string _face, string _platetype, string _pointtype, string _text)
                {
                    platename = _platename;
                    face = _face;
                    // Only the exact values "有" and "左" select Icon and Left; any other string,
                    // including an empty one, gives Name and Right.
                    platetype = _platetype == "有" ? TextPlate.PlateType.Icon : TextPlate.PlateType.Name;
                    pointtype = _pointtype == "左" ? TextPlate.PointType.Left : TextPlate.PointType.Right;
                    text = _text;
                }
            }
            List<Line> linedata_list = new List<Line>();

            public List<Line> LineData { get { return linedata_list; } }

            public Content(string value)
            {
                // For example "A,f,有,左,Hi;;there+B,g,x,y,Yo" gives two Lines, the first with text
                // "Hi\nthere" and the second with Name and Right. Entries with fewer than five
                // fields are skipped. Fields after the fifth are ignored, so a comma inside the
                // text cuts off the rest.
                string[] entries = value.Split('+');

                for(int i = 0; i < entries.Length; i++)
                {
                    string[] fields = entries[i].Split(',');
                    if(fields.Length >= 5)
                    {
                        string platename = fields[0];
                        string face = fields[1];
                        string platetype = fields[2];
                        string pointtype = fields[3];
                        string text = fields[4].Replace(";;", "\n");
                        linedata_list.Add(new Line(platename, face, platetype, pointtype, text));
                    }
                }
            }

            public bool check;

        }

        Dictionary<string, Content> text = new Dictionary<string, Content>();

        public Dictionary<string , Content> Text { get { return text; } } 

        public Data(string filetext)
        {
            string[] lines = filetext.Split('\n');

            for(int i = 0; i < lines.Length; i++)
            {
                // A line containing "//" anywhere is skipped, not only one that starts with it.
                if(lines[i].Length == 0 || lines[i].Contains("//"))
                {
                    continue;
                }

                string[] keyvalue = lines[i].Split('=');

                // Only the part between the first and second '=' becomes the value, lines without
                // '=' are ignored, and the first occurrence of a duplicate key is kept.
                if(keyvalue.Length >= 2)
                {
                    string key = keyvalue[0];
                    Content content = new Content(keyvalue[1]);
                    if(!text.ContainsKey(key))
                    {
                        text.Add(key, content);
                    }
                }

            }
        }

        public bool check;
    }

    public void Init()
    {
        data.Clear();
    }

    public void WriteData(string filetext)
    {
        // Entries are appended, so a Data's index is the order of the WriteData calls since the
        // last Init.
        data.Add(new Data(filetext));
    }

    public List<Data.Content.Line> GetText(string key)
    {
        List<Data.Content.Line> plate_line = null;

        try
        {
            // Any exception, such as a scene ID outside the list or a missing key, falls back to
            // the last Data. The fallback lookup is not wrapped, so a key missing there too throws
            // from GetText.
            plate_line = data[SceneManager.NowSceneID].Text[key].LineData;
        }
        catch (Exception e)
        {
            plate_line = data[data.Count - 1].Text[key].LineData;
            Debug.LogWarning(PublicMethod.StringBuild(new object[] {"GetText key--->", key, "\n", e.Message }));
        }

        return plate_line;
    }

    public List<Data.Content.Line> GetText(int stagenum, string key)
    {
        List<Data.Content.Line> plate_line = null;

        try
        {
            // Same as the scene-based overload, but indexed by the given stage number, with the
            // same fallback to the last Data.
            plate_line = data[stagenum].Text[key].LineData;
        }
        catch (Exception e)
        {
            plate_line = data[data.Count - 1].Text[key].LineData;
            Debug.LogWarning(PublicMethod.StringBuild(new object[] { "GetText key--->", key, "\n", e.Message }));
        }

        return plate_line;
    }
}
