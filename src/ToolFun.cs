/*
 * Static helpers for a Unity game. They parse text-table values into vectors, colours, numbers and
 * booleans, convert between screen, world and UI coordinates, make random picks, format times,
 * spawn and fade effects, and interpret event strings. ExecuteEvents and ExecuteJudgeEvents split
 * an event string into groups on '。', into bracket groups with Split, and into fields on a
 * full-width or ASCII comma, then pass a name and its fields to EventMgr.ExecuteEvent. The
 * EventTemplate overloads read the same field layout: they skip an optional owner field, then
 * either change a value through Calc and ChangeType or test it through Judge, which reports
 * success on a trailing Sign added by CreateParamsList. Static state shared across calls is the
 * pity counters in CountDic, the QueueIndex that queued events poll, and UniqueID, which varies
 * random seeds.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// All members are static; deriving from MonoBehaviour lets the code call Unity's Instantiate,
/// Destroy and FindObjectOfType without a qualifier.
/// </summary>
public class ToolFun : MonoBehaviour
{
    /// <summary>
    /// ExecuteEvent appends this marker to the last field of a queued event, and IsQueue searches
    /// for it and removes it. IsQueue tests with Contains, so any event field that already includes
    /// this text would be read as queued.
    /// </summary>
    public static string QueueSign = "睡在浴缸的人";
    /// <summary>
    /// Pity counters for ExecuteBPEvent, keyed by the option group's first bracket text followed by
    /// the option index, so group "X" option 1 uses key "X1". They live for the whole run and are
    /// shared by every call that uses the same first group.
    /// </summary>
    public static Dictionary<string, int> CountDic = new Dictionary<string, int>();
    /// <summary>
    /// Queued steps in ExecuteEvents wait until this value differs from what it was when the step
    /// started; this class only reads it.
    /// </summary>
    public static int QueueIndex = 0;
    /// <summary>
    /// GetRandomIndexList increments this before each use and adds it to the time-based seed, so
    /// two seeds taken in the same millisecond still differ.
    /// </summary>
    public static int UniqueID = 0;
    /// <summary>
    /// Keeps the RGB of color1 and takes only the alpha of color2; red combined with a
    /// half-transparent white gives red at alpha 0.5.
    /// </summary>
    public static Color SetAlpha(Color color1, Color color2)
    {
        return new Color(color1.r, color1.g, color1.b, color2.a);
    }
    /// <summary>
    /// Draws a random element and removes it from the caller's list, so repeated calls deal out
    /// values without repeats. A value equal to conflict stays in place and a new draw is made by
    /// recursion; with the default conflict, redraws happen only if the list holds that exact
    /// number. The list must be non-empty and hold at least one value other than conflict.
    /// </summary>
    public static int RandomGetIntItem(List<int> list, int conflict = -985412562)
    {
        int index = UnityEngine.Random.Range(0, list.Count);
        int value = list[index];
        if (value == conflict)
        {
            return RandomGetIntItem(list, conflict);
        }
        list.RemoveAt(index);
        return value;
    }

    /// <summary>
    /// Reads v4 in the same layout as InRange: x comes from [v4.z, v4.w] and y from between v4.y
    /// and v4.x. So v4 = (top, bottom, left, right) yields a point inside that box.
    /// </summary>
    public static Vector2 GetRandomV2ForemV4(Vector4 v4)
    {
        return new Vector2(UnityEngine.Random.Range(v4.z, v4.w), UnityEngine.Random.Range(v4.y, v4.x));
    }

    /// <summary>
    /// Adding 360 before the modulo lifts negative angles into [0, 360): -90 becomes 270 and 450
    /// becomes 90. C# % keeps the sign of the left operand, so inputs below -360 still come out
    /// negative; -400 gives -40.
    /// </summary>
    public static float RemapAngle(float angle)
    {
        return (angle + 360f) % 360f;
    }
    /// <summary>
    /// Only paths containing "_cn" are changed. For English or Japanese every "_cn" in the path is
    /// replaced, Chinese keeps it, and any other LanguageId returns the path unchanged.
    /// </summary>
    public static string GetCurLanguagePath(string path)
    {
        if (path.Contains("_cn"))
        {
            switch (GameManager.Instance.LanguageId)
            {
                case LanguageId.Chinese:
                    return path;
                case LanguageId.English:
                    return path.Replace("_cn", "_en");
                case LanguageId.Japanese:
                    return path.Replace("_cn", "_jp");
                default:
                    break;
            }
        }
        return path;
    }
    /// <summary>
    /// Only paths containing "4K" change: Definition 1 maps "tex_4K.png" to "tex_1K.png", 2 maps it
    /// to "tex_2K.png", and any other value keeps the 4K asset.
    /// </summary>
    public static string Get1K2K4KPath(string path)
    {
        if (!path.Contains("4K"))
            return path;
        switch (SaveManager.Instance.Save2.SettingData.Current.Definition)
        {
            case 1:
                return path.Replace("4K", "1K");
            case 2:
                return path.Replace("4K", "2K");
            default:
                return path;
        }
    }
    /// <summary>
    /// Returns exactly count values from Random.Range(min, max) and tries to keep each at least
    /// minInterval from the values already chosen. After 100 failed redraws the last candidate is
    /// accepted anyway, so a range too small for the requested spacing still ends but may hold
    /// closer values. With minInterval 0, Contain finds no clash and no redraw happens.
    /// </summary>
    public static List<float> GetListByRange(float min, float max, int count, float minInterval = 0)
    {
        int safaCount = 0;

        List<float> list = new List<float>();
        for (int i = 0; i < count; i++)
        {
            // The retry budget resets for each value, so the 100-try limit applies per value, not
            // per call.
            safaCount = 0;
            float value = UnityEngine.Random.Range(min, max);
            while (Contain(list, value, minInterval) && safaCount < 100)
            {
                value = UnityEngine.Random.Range(min, max);
                safaCount++;
            }

            list.Add(value);
        }
        return list;
    }
    /// <summary>
    /// Uses strict less-than, so a gap exactly equal to interval counts as far enough.
    /// </summary>
    public static bool Contain(List<float> list, float newNum, float interval)
    {
        foreach (float item in list)
        {
            if (Mathf.Abs(item - newNum) < interval)
                return true;
        }
        return false;
    }

    /// <summary>
    /// This object overload and the ones below call ToString first, so a null argument throws
    /// before parsing starts.
    /// </summary>
    public static Vector2 StringToV2(object obj)
    {
        return StringToV2(obj.ToString());
    }

    /// <summary>
    /// Accepts text such as "(1.5,2)", "[3，4]" or "5". Half-width and full-width parentheses and
    /// square brackets are stripped, and the separator is the full-width comma if one appears,
    /// otherwise the ASCII comma. Missing parts default to 0, and null or empty text gives
    /// Vector2.zero. Numbers go through TortabexToFloat, so decimals keep at most four places.
    /// </summary>
    public static Vector2 StringToV2(string str)
    {
        if (string.IsNullOrEmpty(str))
            return Vector2.zero;
        str = str.Trim().Replace("(", "").Replace("（", "").Replace(")", "").Replace("）", "").Replace("[", "").Replace("]", "");
        Vector2 temp = new Vector2();
        // On a parse failure the error is logged and the partly filled vector is returned, so a
        // bad y still keeps the parsed x.
        try
        {
            char value = '，';
            if (!str.Contains("，")) value = ',';
            var data = str.Split(value);
            temp.x = data.Length >= 1 ? TortabexToFloat(data[0]) : 0;
            temp.y = data.Length >= 2 ? TortabexToFloat(data[1]) : 0;
        }
        catch
        {
            Debug.LogError("字符串转向量出错:" + str);
        }
        return temp;
    }

    public static Vector3 StringToV3(object obj)
    {
        return StringToV3(obj.ToString());
    }

    /// <summary>
    /// Each argument goes through TortabexToFloat, so it may be a number or numeric text; in
    /// NewVector3 a null z becomes 0.
    /// </summary>
    public static Vector2 NewVector2(object x, object y)
    {
        return new Vector2(ToolFun.TortabexToFloat(x), ToolFun.TortabexToFloat(y));
    }

    public static Vector3 NewVector3(object x, object y, object z = null)
    {
        return new Vector3(ToolFun.TortabexToFloat(x), ToolFun.TortabexToFloat(y), z == null ? 0 : ToolFun.TortabexToFloat(z));
    }

    /// <summary>
    /// Follows the StringToV2 format rules except that square brackets are not stripped; a missing
    /// third part becomes 0, so "1,2" gives (1, 2, 0).
    /// </summary>
    public static Vector3 StringToV3(string str)
    {
        if (string.IsNullOrEmpty(str))
            return Vector3.zero;
        str = str.Trim().Replace("(", "").Replace("（", "").Replace(")", "").Replace("）", "");
        Vector3 temp = new Vector3();
        try
        {
            char value = '，';
            if (!str.Contains("，")) value = ',';
            var data = str.Split(value);
            temp.x = data.Length > 0 ? TortabexToFloat(data[0]) : 0;
            temp.y = data.Length > 1 ? TortabexToFloat(data[1]) : 0;
            temp.z = data.Length > 2 ? TortabexToFloat(data[2]) : 0;
        }
        catch
        {
            Debug.LogError("字符串转向量出错:" + str);
        }
        return temp;
    }

    public static Vector4 StringToV4(object obj)
    {
        return StringToV4(obj.ToString());
    }

    /// <summary>
    /// An empty string splits into one empty part, which TortabexToFloat reads as 0, so the result
    /// is Vector4.zero.
    /// </summary>
    public static Vector4 StringToV4(string str)
    {
        str = str.Trim().Replace("(", "").Replace("（", "").Replace(")", "").Replace("）", "");
        Vector4 temp = new Vector4();
        try
        {
            char value = '，';
            if (!str.Contains("，")) value = ',';
            var data = str.Split(value);
            temp.x = data.Length > 0 ? TortabexToFloat(data[0]) : 0;
            temp.y = data.Length > 1 ? TortabexToFloat(data[1]) : 0;
            temp.z = data.Length > 2 ? TortabexToFloat(data[2]) : 0;
            temp.w = data.Length > 3 ? TortabexToFloat(data[3]) : 0;
        }
        catch
        {
            Debug.LogError("字符串转向量出错:" + str);
        }
        return temp;
    }

    /// <summary>
    /// Scales a parsed pair by 1920 horizontally and by 1920·height/width vertically, so both axes
    /// use the same unit. On a 1920×1080 screen "0.5,0.5" gives (960, 540); on 1280×1024 it gives
    /// (960, 768).
    /// </summary>
    public static Vector2 ViewStringToScreenV2(string str)
    {
        Vector2 v2 = StringToV2(str);
        return new Vector2(v2.x * 1920, v2.y * 1920 * Screen.height / Screen.width);
    }

    public static Color StringToColor(object obj)
    {
        return StringToColor(obj.ToString());
    }
    /// <summary>
    /// Handles two formats. Text starting with "#" or "~" is parsed as an HTML-style colour by
    /// ColorUtility.TryParseHtmlString, with "~" turned into "#". Any other text must hold four
    /// comma-separated components, such as "RGBA(1, 0.5, 0, 1)" once the "RGBA" prefix and brackets
    /// are removed. Components are read as plain floats on the 0–1 scale of Color.
    /// </summary>
    public static Color StringToColor(string str)
    {
        str = str.Trim().Replace("(", "").Replace("（", "").Replace(")", "").Replace("）", "").Replace("RGBA", "");
        Color temp = new Color();

        if (!(str.StartsWith("#") || str.StartsWith("~")))
        {
            char value = '，';
            if (!str.Contains("，")) value = ',';
            temp.r = TortabexToFloat(str.Split(value)[0]);
            temp.g = TortabexToFloat(str.Split(value)[1]);
            temp.b = TortabexToFloat(str.Split(value)[2]);
            temp.a = TortabexToFloat(str.Split(value)[3]);
        }
        else
        {
            ColorUtility.TryParseHtmlString(str.Replace("~", "#"), out temp);
        }
        return temp;
    }

    /// <summary>
    /// x and y are the ends of the range; Unity's float Random.Range includes both ends.
    /// </summary>
    public static float GetRandomFormV2(Vector2 range)
    {
        return UnityEngine.Random.Range(range.x, range.y);
    }

    /// <summary>
    /// Returns 0 for an empty list, which is not a valid index.
    /// </summary>
    public static int GetRandomIndex<T>(List<T> list)
    {
        return UnityEngine.Random.Range(0, list.Count);
    }

    /// <summary>
    /// Only the listed spellings count, with case taken into account. After trimming, "1" and the
    /// listed words give true; everything else, including "0" and empty text, gives false.
    /// </summary>
    public static bool StringToBool(string str)
    {
        str = str.Trim();
        return str == "1" || str == "是" || str == "能" || str == "可以" || str == "行" || str == "yes" || str == "Yes" || str == "YES" || str == "true" || str == "True" || str == "TRUE";
    }

    public static bool StringToBool(object obj)
    {
        return StringToBool(obj.ToString());
    }

    /// <summary> 循环 </summary>
    public static int MapIndex(int index, int count)
    {
        // Wraps any index, including negatives, into [0, count): with count 5, -1 gives 4 and 7
        // gives 2. count must be non-zero, since % by zero throws.
        return (index % count + count) % count;
    }
    /// <summary>
    /// Projects the vector one onto the direction of angle degrees: the length of one times the
    /// cosine of the signed angle between them, laid along that direction. For one = (1,1,0) and
    /// angle 0, Up = (1,0), the angle is 45° and √2·cos45° = 1, so the result is (1, 0). The
    /// quadrant tests flip the x, both, or the y component of the direction past 90°, 180° and
    /// 270°. They compare absolute values, so a negative angle is classed like its positive
    /// counterpart.
    /// </summary>
    public static Vector2 MapV2(Vector3 one, float angle)
    {

        float UpAngle = (float)(Math.PI * angle / 180);
        int x = 1, y = 1;

        if (Mathf.Abs(UpAngle) >= 0 && Mathf.Abs(UpAngle) <= Math.PI / 2)
        {
            x = 1; y = 1;
        }
        else if (Math.Abs(UpAngle) <= Math.PI)
        {
            x = -1; y = 1;
        }
        else if (Math.Abs(UpAngle) <= 3 * Math.PI / 2)
        {
            x = -1; y = -1;
        }
        else
        {
            x = 1; y = -1;
        }
        Vector3 Up = new Vector3(Mathf.Cos(UpAngle), Mathf.Sin(UpAngle), 0);
        // Vector2.SignedAngle returns degrees, converted here to radians for Mathf.Cos; the
        // implicit Vector3-to-Vector2 conversion drops z.
        var newAngle = (float)(Math.PI * Vector2.SignedAngle(Up, one) / 180);
        return one.magnitude * Mathf.Cos(newAngle) * new Vector2(Up.x * x, Up.y * y);
    }

    /// <summary>
    /// Looks for component T on transform and then on its ancestors, checking at most times
    /// transforms; the default 10 covers the object itself and nine parents. When the budget runs
    /// out, an error is logged and default(T) is returned.
    /// </summary>
    public static T GetTInCurrentOrParent<T>(Transform transform, int times = 10)
    {
        times--;
        if (times < 0)
        {
            Debug.LogError("找不到所需的组件");
            return default;
        }
        if (transform.GetComponent<T>() != null)
        {
            return transform.GetComponent<T>();
        }
        else
        {
            return GetTInCurrentOrParent<T>(transform.parent, times);
        }
    }

    /// <summary>
    /// Returns the text between the last '/' and the last '.', so "Assets/Fx/spark.prefab" gives
    /// "spark"; without a '/' it starts at index 0. The path needs a '.' after its last '/', or the
    /// computed length is negative and Substring throws.
    /// </summary>
    public static string GetFileName(string path)
    {
        int indexLastBackSpace = path.LastIndexOf('/');
        int indexLastPoint = path.LastIndexOf('.');
        return path.Substring(indexLastBackSpace + 1, indexLastPoint - indexLastBackSpace - 1);
    }

    /// <summary>
    /// Chains the conversions: parse a 0–1 screen fraction from text, scale it to pixels, then map
    /// the pixels to UI space in the mode chosen by 屏幕位置转UI位置.
    /// </summary>
    public static Vector2 字符串屏幕位置转UI位置(string str, bool 相机模式 = true, Canvas canvas = null)
    {
        return 屏幕位置转UI位置(屏幕位置转鼠标位置(StringToV2(str)), 相机模式, canvas);
    }

    public static Vector2 屏幕位置转鼠标位置(Vector2 viewPoint)
    {
        // Multiplies a 0–1 fraction by the screen size, so (0.25, 0.5) on 1920×1080 becomes (480,
        // 540).
        return new Vector2(viewPoint.x * Screen.width, viewPoint.y * Screen.height);
    }

    public static Vector2 鼠标位置转UI位置(bool 相机模式 = true, Canvas canvas = null)
    {
        return 屏幕位置转UI位置(Input.mousePosition, 相机模式, canvas);
    }

    /// <summary>
    /// Camera mode turns pixels into a world point at distance -camera.z from Camera.main, which
    /// for a camera on the negative z side looking along +z lands on the z = 0 plane. Otherwise the
    /// result is the offset from the screen centre divided by the canvas scale: at scale 1 on
    /// 1920×1080, pixel (960, 540) maps to (0, 0). Without a canvas argument, FindObjectOfType
    /// picks one.
    /// </summary>
    static Vector2 屏幕位置转UI位置(Vector2 pos, bool 相机模式 = true, Canvas canvas = null)
    {
        if (相机模式)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, -Camera.main.transform.position.z));
        }
        else
        {
            if (!canvas)
            {
                canvas = FindObjectOfType<Canvas>();
            }
            return new Vector2((pos.x - Screen.width / 2) / canvas.GetComponent<RectTransform>().localScale.x, (pos.y - Screen.height / 2) / canvas.GetComponent<RectTransform>().localScale.y);
        }
    }

    /// <summary>
    /// Matches 屏幕位置转世界坐标 with is01 true: the input is a 0–1 screen fraction, placed on the plane at
    /// distance -camera.z.
    /// </summary>
    public static Vector3 屏幕坐标转世界坐标(Vector2 v2)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(v2.x * Screen.width, v2.y * Screen.height, -Camera.main.transform.position.z));
    }


    /// <summary>
    /// is01 selects whether v2 is a 0–1 screen fraction to scale by the screen size or is already a
    /// pixel position.
    /// </summary>
    public static Vector3 屏幕位置转世界坐标(Vector2 v2, bool is01 = true)
    {
        if (is01)
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(v2.x * Screen.width, v2.y * Screen.height, -Camera.main.transform.position.z));
        }
        else
        {
            return Camera.main.ScreenToWorldPoint(new Vector3(v2.x, v2.y, -Camera.main.transform.position.z));
        }
    }

    /// <summary>
    /// Builds a new list with list1's items followed by list2's; neither input is modified.
    /// </summary>
    public static List<T> ListAdd<T>(List<T> list1, List<T> list2)
    {
        List<T> list = new List<T>();
        foreach (T item in list1)
        {
            list.Add(item);
        }
        foreach (T item in list2)
        {
            list.Add(item);
        }
        return list;
    }
    /// <summary>
    /// Sizes the result from both lengths up front and fills it with one running index across both
    /// arrays.
    /// </summary>
    public static T[] ArrayAdd<T>(T[] array1, T[] array2)
    {
        T[] array = new T[array1.Length + array2.Length];
        int i = 0;
        foreach (T item in array1)
        {
            array[i] = item;
            i++;
        }
        foreach (T item in array2)
        {
            array[i] = item;
            i++;
        }
        return array;
    }
    /// <summary>
    /// Merges into dic1 itself and returns it. Keys already in dic1 keep their value, so on
    /// duplicates the first dictionary wins.
    /// </summary>
    public static Dictionary<K, V> DictionaryAdd<K, V>(Dictionary<K, V> dic1, Dictionary<K, V> dic2)
    {
        foreach (KeyValuePair<K, V> keyValuePair in dic2)
        {
            if (!dic1.ContainsKey(keyValuePair.Key))
            {
                dic1.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }
        return dic1;
    }
    public static List<T> ArrayToList<T>(T[] array)
    {
        List<T> list = new List<T>();
        foreach (T item in array)
        {
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// Compares the two targets through unit vectors so that wrap-around is handled. From 350°,
    /// target 10° is 20° away and target 300° is 50° away, so 10 is returned; on a tie target2
    /// wins.
    /// </summary>
    public static float GetNearestAngle(float curAngle, float target1, float target2)
    {
        var vector1 = GetUnitVectorByAngle(curAngle);
        var vector2 = GetUnitVectorByAngle(target1);
        var vector3 = GetUnitVectorByAngle(target2);
        var angle1 = Vector2.SignedAngle(vector1, vector2);
        var angle2 = Vector2.SignedAngle(vector1, vector3);
        return Mathf.Abs(angle1) < Mathf.Abs(angle2) ? target1 : target2;
    }
    /// <summary>
    /// Checks whether the last argument carries QueueSign, the marker ExecuteEvent adds to queued
    /// steps, and if so strips it in place so later readers see the plain value. Null gives false;
    /// the array must have at least one element.
    /// </summary>
    public static bool IsQueue(object[] arg)
    {
        if (arg == null)
        {
            return false;
        }
        bool queue = arg[arg.Length - 1].ToString().Contains(QueueSign);
        if (queue)
            arg[arg.Length - 1] = arg[arg.Length - 1].ToString().Replace(QueueSign, "");
        return queue;
    }

    /// <summary>
    /// Takes degrees; the Vector3 built here is converted implicitly to Vector2, keeping x and y.
    /// </summary>
    public static Vector2 GetUnitVectorByAngle(float angle)
    {
        return new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
    }

    /// <summary>
    /// Evaluates a condition string and returns its truth. Groups are split on '。'; if the first
    /// group contains 或 the groups use any-match logic, otherwise all must pass. Inside a group, a
    /// first field of 或判断 makes its bracketed conditions any-match, and anything else makes them
    /// all-match. Each condition goes to EventMgr.ExecuteEvent with its fields plus a Sign, and the
    /// result is cast to bool. An empty string gives false.
    /// </summary>
    public static bool ExecuteJudgeEvents(string eventStr)
    {
        if (string.IsNullOrEmpty(eventStr))
            return false;

        var events = eventStr.Split('。');
        // A group that is just 或 or 与 is a separator and is skipped below, so the outer mode comes
        // only from this first-group test.
        bool and = !events[0].Contains("或");
        foreach (var item in events)
        {
            if (item == "或" || item == "与")
                continue;
            string itemStr = item.Replace("【", "").Replace("】", "");
            // The split character follows the rule used throughout: the full-width comma if the
            // text has one, otherwise the ASCII comma.
            bool childAnd = itemStr.Split(itemStr.Contains("，")?'，' : ',')[0] == "或判断" ? false : true;
            // Starting from childAnd means an all-match group with no failures stays true and an
            // any-match group with no hits stays false.
            bool childResult = childAnd;
            itemStr = itemStr.Replace("或判断,", "").Replace("或判断，", "").Replace("与判断,", "").Replace("与判断，", "");
            var eventsChild = Split(itemStr);
            int containOwner = 0;
            foreach (var child in eventsChild)
            {
                var strs = child.Split(child.Contains("，") ? '，' : ',');
                // When the first field names an owner such as 主角 or 敌人, the condition name sits in
                // the second field, so containOwner shifts the index to 1.
                containOwner = ContainOwner(strs[0]);
                // In all-match mode every condition is still called after one fails; there is no
                // early exit within a group.
                if (childAnd && (bool)EventMgr.ExecuteEvent(strs[containOwner], CreateParamsList(strs)) == false)
                {
                    childResult = false;
                }
                else if (childAnd == false && strs[containOwner] != "播放音效" && (bool)EventMgr.ExecuteEvent(strs[containOwner], CreateParamsList(strs)) == true)
                {
                    // In any-match mode a condition named 播放音效 is not called at all, because the
                    // name check short-circuits before EventMgr.ExecuteEvent; for other
                    // conditions, the first true result makes the group true.
                    childResult = true;
                }
            }
            // All-match returns false at the first failing group and any-match returns true at the
            // first passing one. Otherwise the loop continues, and falling through returns the
            // mode's neutral value.
            if (and && childResult == false)
            {
                return false;
            }
            else if (and == false && childResult == true)
            {
                return true;
            }
        }
        return and;
    }

    /// <summary>
    /// Runs an action string without returning a result, dispatching each '。' group on its first
    /// field. Conditional groups (或事件, 与事件 and their 概率 forms) run their second bracket only when
    /// Judge passes the first. 概率事件 and 保底事件 pick one option by weight, 队列 runs steps one at a
    /// time, and anything else is a single event. Timer IDs of delayed events go into taskID, which
    /// is created when null. Being async void, the method returns at its first await, and
    /// exceptions raised after that do not reach the caller.
    /// </summary>
    public static async void ExecuteEvents(string eventStr, List<int> taskID = null)
    {
        if (string.IsNullOrEmpty(eventStr))
            return;

        var events = eventStr.Split('。');
        if (taskID == null)
            taskID = new List<int>();
        foreach (var item in events)
        {
            string itemStr = item.Replace("【", "").Replace("】", "");
            var part0 = itemStr.Split(itemStr.Contains("，") ? '，' : ',')[0];
            if (part0 == "或事件" || part0 == "与事件")
            {
                // For 与事件 every condition in the first bracket must pass, and for 或事件 one is
                // enough; Judge's out parameter overwrites the initial value of and.
                bool and = part0 == "或事件" ? false : true;
                bool sign = part0 == "与事件" ? true : false;
                itemStr = itemStr.Replace("与事件，", "").Replace("与事件,", "")
                    .Replace("或事件，", "").Replace("或事件,", "");
                // jugResult[0] holds the conditions and jugResult[1] the events, each in its own
                // bracket group. "与事件,[[A,1],[B,2]],[[C]]" runs C only when A and B both return
                // true.
                var jugResult = Split(itemStr);
                Judge(sign, out and, jugResult[0]);
                if (and)
                {
                    var temp = Split(jugResult[1]);
                    foreach (var child in temp)
                    {
                        ExecuteEvent(child.Split(child.Contains("，") ? '，' : ','), taskID);
                    }
                }
            }
            else if (part0 == "概率事件")
            {
                // The whole group is passed on, and ExecutePEvent strips the keyword itself.
                ExecutePEvent(itemStr, taskID);
            }
            else if (part0 == "保底事件")
            {
                ExecuteBPEvent(itemStr, taskID);
            }
            else if (part0 == "概率与事件" || part0 == "概率或事件")
            {
                bool and = part0 == "概率或事件" ? false : true;
                bool sign = part0 == "概率与事件" ? true : false;
                itemStr = itemStr.Replace("概率与事件，", "").Replace("概率与事件,", "")
                    .Replace("概率或事件，", "").Replace("概率或事件,", "");
                var jugResult = Split(itemStr);
                Judge(sign, out and, jugResult[0]);
                if (and)
                {
                    // Here one weighted option from the second bracket runs, and only after the
                    // conditions pass.
                    ExecutePEvent(jugResult[1], taskID);
                }
            }
            else if (part0 == "队列")
            {
                // Steps run strictly in order. Each is sent with queue set, which marks its last
                // field with QueueSign, and the next starts only after QueueIndex changes, checked
                // every 100 ms. A step equal to 不自由行动 runs nothing and stops PlayerFree from
                // firing after the last step.
                itemStr = itemStr.Replace("队列，", "").Replace("队列,", "");
                var part = Split(itemStr);
                bool autoFree = true;
                foreach (var item1 in part)
                {
                    if (item1 == "不自由行动")
                        autoFree = false;
                    else
                    {
                        var oldQueueIndex = QueueIndex;
                        ExecuteEvent(item1.Split(item1.Contains("，") ? '，' : ','), taskID, true);
                        while (QueueIndex == oldQueueIndex)
                        {
                            await Task.Delay(100);
                        }
                    }
                    // PlayerFree fires after the last step has finished its wait, unless 不自由行动 was
                    // seen earlier in the list.
                    if (item1 == part[part.Length - 1] && autoFree)
                    {
                        EventMgr.ExecuteEvent(EventName.PlayerFree);
                    }
                }
            }
            else
            {
                // A plain event is split on whichever comma type the group text contains.
                ExecuteEvent(item.Replace("【", "").Replace("】", "")
                    .Split(item.Contains("，") ? '，' : ','), taskID);
            }
        }
    }
    /// <summary>
    /// Evaluates the bracketed conditions in part0 and writes the outcome to sign. With and true,
    /// sign becomes false if any condition returned false; with and false, it becomes true if any
    /// returned true. flag records that a deciding result was seen, and the final assignment sets
    /// sign to !and or to and. Every condition is called; there is no early exit.
    /// </summary>
    static void Judge(bool and, out bool sign, string part0)
    {
        var judgeArray = Split(part0);
        var flag = false;
        foreach (var child in judgeArray)
        {
            var strs = child.Split(child.Contains("，") ? '，' : ',');
            int containOwner = ContainOwner(strs[0]);
            if (and && (bool)EventMgr.ExecuteEvent(strs[containOwner], CreateParamsList(strs)) == false)
            {
                sign = false;
                flag = true;
                continue;
            }
            else if (and == false && (bool)EventMgr.ExecuteEvent(strs[containOwner], CreateParamsList(strs)) == true)
            {
                sign = true;
                flag = true;
                continue;
            }
        }
        if (flag)
        {
            sign = !and;
        }
        else
        {
            sign = and;
        }
    }
    /// <summary>
    /// Sends one event, possibly delayed, to EventMgr with the full field array, reading a name
    /// field that contains '-' by its part count. "X-0.5" runs X after 500 ms, and "3-X" runs X at
    /// once because its numeric first part is a weight used by ExecutePEvent. "3-X-2" runs X after
    /// 2 s. Delays are one-shot TimeManager.Timer tasks whose IDs are added to taskID.
    /// </summary>
    static void ExecuteEvent(string[] strs, List<int> taskID, bool queue = false)
    {
        if (queue)
        {
            // Marking the last field lets IsQueue, called on the argument array, detect a queued
            // step; the caller's array is changed in place.
            strs[strs.Length - 1] = strs[strs.Length - 1] + QueueSign;
        }
        int containOwner = ContainOwner(strs[0].ToString());
        if (strs[containOwner].Contains("-"))
        {
            var onlyNumber = strs[containOwner].Split('-');
            if (onlyNumber.Length == 3)
            {
                // Seconds are multiplied by 1000 because the task is registered in
                // TimeUnit.Millisecond.
                taskID.Add(TimeManager.Timer.AddTimeTask((t) =>
                    {
                        var str = onlyNumber[1];
                        EventMgr.ExecuteEvent(str, strs);
                    },
                    TortabexToFloat(onlyNumber[2]) * 1000, TimeUnit.Millisecond, 1));
            }
            else if (Regex.IsMatch(onlyNumber[0], "^[0-9]*$"))
            {
                var str = onlyNumber[1];
                EventMgr.ExecuteEvent(str, strs);
            }
            else
            {
                taskID.Add(TimeManager.Timer.AddTimeTask((t) =>
                    {
                        var str = onlyNumber[0];
                        EventMgr.ExecuteEvent(str, strs);
                    },
                    TortabexToFloat(onlyNumber[1]) * 1000, TimeUnit.Millisecond, 1));
            }
        }
        else
        {
            var str = strs[containOwner].ToString();
            EventMgr.ExecuteEvent(str, strs);
        }
    }
    /// <summary>
    /// Picks one bracketed option by weight and runs it. An option's weight is its whole text when
    /// that is a single number, otherwise the leading number of its first field that contains '-'.
    /// So [3-A] weighs 3 and [1-B] weighs 1; with total 4, a draw below 3 runs A and a draw from 3
    /// to 4 runs B.
    /// </summary>
    static void ExecutePEvent(string tempEvent, List<int> taskID, bool queue = false)
    {
        tempEvent = tempEvent.Replace("概率事件，", "").Replace("概率事件,", "");
        var pEvents = Split(tempEvent);
        List<float> counts = new List<float>();
        foreach (var item in pEvents)
        {
            var subItem = item.Split(item.Contains("，") ? '，' : ',');
            // The regex also matches an empty string, which TortabexToFloat turns into weight 0.
            if (subItem.Length == 1 && Regex.IsMatch(subItem[0], "^[0-9]*$"))
            {
                counts.Add(TortabexToFloat(subItem[0]));
            }
            else
            {
                foreach (var subsubitem in subItem)
                {
                    if (subsubitem.Contains("-"))
                    {
                        counts.Add(TortabexToFloat(subsubitem.Split('-')[0]));
                        break;
                    }
                }
            }
        }
        var total = counts.Sum();
        // Reseeds from the time of day (HHmmssfff, at most 235959999, so it fits in an int). This
        // resets Unity's shared generator, so later code drawing from UnityEngine.Random continues
        // from this seed.
        UnityEngine.Random.InitState(int.Parse(DateTime.Now.ToString("HHmmssfff")));

        var index1 = UnityEngine.Random.Range(0, total);
        var sum = 0f;
        for (int i = 0; i < counts.Count; i++)
        {
            sum += counts[i];
            // Cumulative sums turn the single draw into an index: the first option whose running
            // total exceeds the draw wins.
            if (index1 < sum)
            {
                ExecuteEvent(pEvents[i].Split(pEvents[i].Contains("，") ? '，' : ','), taskID, queue);
                break;
            }
        }
    }

    /// <summary>
    /// Makes a weighted pick with a pity rule. The bracket groups are a key prefix, then a comma
    /// list of thresholds, then the options, weighed as in ExecutePEvent. After the random pick,
    /// each other option's counter in CountDic grows by one, and the picked one's is left as it is,
    /// or created at 0. Then the first option whose counter has reached its threshold replaces the
    /// pick, and the winner's counter is reset to 0 before it runs.
    /// </summary>
    static void ExecuteBPEvent(string tempEvent, List<int> taskID, bool queue = false)
    {
        tempEvent = tempEvent.Replace("保底事件，", "").Replace("保底事件,", "");
        var pEvents = Split(tempEvent);
        List<float> counts = new List<float>();
        int count = 0;
        foreach (var item in pEvents)
        {
            // The first two groups are the prefix and the thresholds, so counts[i] belongs to
            // pEvents[i + 2].
            if (count <= 1)
            {
                count++;
                continue;
            }

            var subItem = item.Split(item.Contains("，") ? '，' : ',');
            if (subItem.Length == 1 && Regex.IsMatch(subItem[0], "^[0-9]*$"))
            {
                counts.Add(TortabexToFloat(subItem[0]));
            }
            else
            {
                foreach (var subsubitem in subItem)
                {
                    if (subsubitem.Contains("-"))
                    {
                        counts.Add(TortabexToFloat(subsubitem.Split('-')[0]));
                        break;
                    }
                }
            }
        }
        var total = counts.Sum();
        UnityEngine.Random.InitState(int.Parse(DateTime.Now.ToString("HHmmssfff")));

        var index1 = UnityEngine.Random.Range(0, total);
        var sum = 0f;
        count = 0;
        for (int i = 0; i < counts.Count; i++)
        {
            sum += counts[i];
            if (index1 < sum)
            {
                count = i;
                break;
            }
        }

        for (int i = 0; i < counts.Count; i++)
        {
            if (i != count)
            {
                if (!CountDic.ContainsKey(pEvents[0] + i))
                {
                    CountDic[pEvents[0] + i] = 1;
                }
                else
                {
                    CountDic[pEvents[0] + i] += 1;
                }
            }
            else
            {
                if (!CountDic.ContainsKey(pEvents[0] + i))
                {
                    CountDic[pEvents[0] + i] = 0;
                }
                else
                {
                    CountDic[pEvents[0] + i] += 0;
                }
            }
        }

        var keys = pEvents[1].Split(pEvents[1].Contains("，") ? '，' : ',');
        // With thresholds "10,5", if option 1 loses four draws in a row, its counter reaches 5 on
        // the fifth call and it runs even if that draw picked option 0. Lower indexes are checked
        // first.
        for (int i = 0; i < counts.Count; i++)
        {
            if (CountDic[pEvents[0] + i] >= TortabexToFloat(keys[i]))
            {
                count = i;
                break;
            }
        }

        // Only the winner resets, so the counters of the other options keep growing toward their
        // own thresholds.
        CountDic[pEvents[0] + count] = 0;

        ExecuteEvent(pEvents[count + 2].Split(pEvents[count + 2].Contains("，") ? '，' : ','), taskID, queue);
    }
    /// <summary>
    /// Copies the fields and appends a fresh Sign. EventTemplate sees it as a trailing Sign (end =
    /// 1), and Judge writes Result = 1 into it when a test passes.
    /// </summary>
    static object[] CreateParamsList(string[] param)
    {
        List<object> list = new List<object>();

        foreach (var item in param)
        {
            list.Add(item);
        }
        list.Add(new Sign());
        return list.ToArray();
    }

    /// <summary>
    /// Returns 1 when the first field names an owner, meaning the event name and its fields start
    /// one slot later, and 0 otherwise. The owner spellings match those accepted by the OwnerType
    /// overload below.
    /// </summary>
    static int ContainOwner(string str)
    {
        int containOwner = 0;

        if (str == "主角" || str == "玩家" || str == "Player" || str == "player")
        {
            containOwner = 1;
        }
        if (str == "BOSS" || str == "Boss" || str == "boss")
        {
            containOwner = 1;
        }
        if (str == "敌人" || str == "Enemy" || str == "enemy")
        {
            containOwner = 1;
        }
        if (str == "BOSS召唤物" || str == "Boss召唤物" || str == "boss召唤物" || str == "敌人召唤物")
        {
            containOwner = 1;
        }
        if (str == "主角召唤物" || str == "玩家召唤物" || str == "Player召唤物" || str == "player召唤物")
        {
            containOwner = 1;
        }

        return containOwner;
    }
    /// <summary>
    /// Changes or tests a single value depending on the argument count. The layout is an optional
    /// owner, then the operation and an optional value; a trailing Sign is not counted. With fewer
    /// than three data fields, the second field is a Calc operation, so ["Hp", "+5"] calls
    /// action(old + 5) and returns true. With three, it is a comparison: ["Hp", "&gt;", "10"]
    /// returns Judge(old, "10", "&gt;"). An owner tag that does not match owner returns null and
    /// leaves the value alone.
    /// </summary>
    public static object EventTemplate<T>(T oldData, object[] args, Action<T> action, OwnerType owner = OwnerType.None)
    {
        int containOwner = 0;
        int end = args[args.Length - 1] is Sign ? 1 : 0;
        if (!ContainOwner(owner, args[0], ref containOwner))
            return null;

        if (args.Length < 3 + containOwner + end)
        {
            // Calc returns a boxed result, a double for numeric types, and ChangeType<T> converts
            // it back to T through its text before the action stores it.
            action((T)ChangeType<T>(Calc(oldData, args[1 + containOwner])));
            return true;
        }
        else
        {
            return Judge(oldData, args[2 + containOwner], args[1 + containOwner], args);
        }
    }
    /// <summary>
    /// Edits or queries a list by the operation in the field after the optional owner. "+" appends,
    /// and "-" removes one match, or every match when followed by "All". "RemoveAt" takes an index
    /// or first/last, and a bare number applies Calc to that element when the index exists. 长度, 包含,
    /// 不包含 and 元素 are tests. Edits return the list, tests return a bool, and an owner mismatch
    /// returns null.
    /// </summary>
    public static object EventTemplate<T>(List<T> oldData, object[] args, OwnerType owner = OwnerType.None)
    {
        int containOwner = 0;
        int end = args[args.Length - 1] is Sign ? 1 : 0;
        if (!ContainOwner(owner, args[0], ref containOwner))
            return null;

        if (args[1 + containOwner].ToString() == "+")
        {
            oldData.Add((T)ChangeType<T>(args[2 + containOwner]));
        }
        else if (args[1 + containOwner].ToString() == "-")
        {
            var Remove = (T)ChangeType<T>(args[2 + containOwner]);
            // args[3 + containOwner] is read only when present. In condition calls that slot
            // holds the trailing Sign, whose ToString is not "All".
            if (args.Length > 3 + containOwner && args[3 + containOwner].ToString() == "All")
            {
                while (oldData.Contains(Remove))
                    oldData.Remove(Remove);
            }
            else if (oldData.Contains(Remove))
            {
                oldData.Remove(Remove);
            }
        }
        else if (args[1 + containOwner].ToString() == "RemoveAt")
        {
            var RemoveAt = (T)ChangeType<T>(args[2 + containOwner]);
            if (args[2 + containOwner].ToString() == "first" || args[2 + containOwner].ToString() == "last")
            {
                if (args[2 + containOwner].ToString() == "first")
                    oldData.RemoveAt(0);
                else if (args[2 + containOwner].ToString() == "last")
                    oldData.RemoveAt(oldData.Count - 1);
            }
            else
            {
                oldData.RemoveAt(int.Parse(args[2 + containOwner].ToString()));
            }
        }
        else if (Regex.IsMatch(args[1 + containOwner].ToString(), "^[0-9]*$"))
        {
            int index = int.Parse(args[1 + containOwner].ToString());
            // An out-of-range index changes nothing; ["L", "1", "*2"] on a float list [4, 5] sets
            // element 1 to 10.
            if (oldData.Count > index)
                oldData[index] = (T)ChangeType<T>(Calc(oldData[index], args[2 + containOwner]));
        }
        else if (args[1 + containOwner].ToString() == "长度")
        {
            // 长度 compares the count, with the operator in the third field and the value in the
            // fourth, as in ["L", "长度", ">", "2"].
            return Judge(oldData.Count, args[3 + containOwner], args[2 + containOwner], args);
        }
        else if (args[1 + containOwner].ToString() == "包含")
        {
            var temp = (T)ChangeType<T>(args[2 + containOwner]);
            if (args[args.Length - 1] is Sign sign)
            {
                // A passing test sets Result to 1; a failing one leaves the earlier Result in
                // place.
                sign.Result = oldData.Contains(temp) ? 1 : sign.Result;
            }
            return oldData.Contains(temp);
        }
        else if (args[1 + containOwner].ToString() == "不包含")
        {
            var temp = (T)ChangeType<T>(args[2 + containOwner]);
            if (args[args.Length - 1] is Sign sign)
            {
                sign.Result = !oldData.Contains(temp) ? 1 : sign.Result;
            }
            return !oldData.Contains(temp);
        }
        else if (args[1 + containOwner].ToString() == "元素")
        {
            // 元素 reads the element index from the third field, then the operator and value from
            // the next two; a missing index gives false.
            int index = int.Parse(args[2 + containOwner].ToString());
            if (oldData.Count > index)
                return Judge(oldData[index], args[4 + containOwner], args[3 + containOwner], args);
            else
                return false;
        }
        return oldData;
    }
    /// <summary>
    /// Edits or queries a dictionary. "+" or 加 sets a key, taking the value from the fourth field
    /// or a default when none is given. "-" or 减 removes by value when a fourth field is present,
    /// otherwise by key, and 包含 and 不包含 test by value or key under the same rule. 长度 and 元素 compare
    /// as in the list version, and any other second field is taken as a key whose value gets a Calc
    /// operation. After an add or remove, a first field of 字典2 or 字典3 triggers
    /// SaveManager.Instance.SavePlayerData with different first flags.
    /// </summary>
    public static object EventTemplate<K, V>(Dictionary<K, V> oldData, object[] args, OwnerType owner = OwnerType.None)
    {
        int containOwner = 0;
        int end = args[args.Length - 1] is Sign ? 1 : 0;
        if (!ContainOwner(owner, args[0], ref containOwner))
            return null;

        if (args[1 + containOwner].ToString() == "+" || args[1 + containOwner].ToString() == "加")
        {
            var key = (K)ChangeType<K>(args[2 + containOwner]);
            V value = default(V);
            // A value argument is present only past 3 + containOwner + end. Without one, a string
            // dictionary stores an empty string and other types store default(V).
            if (args.Length > 3 + containOwner + end)
            {
                value = (V)ChangeType<V>(args[3 + containOwner]);
            }
            else
            {
                if (typeof(string) == typeof(V))
                {
                    value = (V)ChangeType<V>("");
                }
                else
                {
                    value = default(V);
                }
            }
            // The indexer overwrites an existing key, so adding is also how a value is replaced.
            oldData[key] = value;
            if (args[0].ToString() == "字典2")
            {
                SaveManager.Instance.SavePlayerData(true,false,false);
            }
            if (args[0].ToString() == "字典3")
            {
                SaveManager.Instance.SavePlayerData(false, false, false);
            }
        }
        else if (args[1 + containOwner].ToString() == "-" || args[1 + containOwner].ToString() == "减")
        {
            if (args.Length > 3 + containOwner + end)
            {
                var value = (V)ChangeType<V>(args[3 + containOwner]);
                // Matching keys are gathered first and removed after the loop, because changing a
                // Dictionary while enumerating it throws InvalidOperationException.
                var keys = new List<K>();
                foreach (var item in oldData)
                {
                    var temp = item.Value;
                    if (temp.Equals(value))
                    {
                        keys.Add(item.Key);
                    }
                }
                foreach (var item in keys)
                {
                    oldData.Remove(item);
                }
            }
            else
            {
                var key = (K)ChangeType<K>(args[2 + containOwner]);
                if (oldData.ContainsKey(key))
                    oldData.Remove(key);
            }
            if (args[0].ToString() == "字典2")
            {
                SaveManager.Instance.SavePlayerData(true, false, false);
            }
            if (args[0].ToString() == "字典3")
            {
                SaveManager.Instance.SavePlayerData(false, false, false);
            }
        }
        else if (args[1 + containOwner].ToString() == "长度")
        {
            return Judge(oldData.Count, args[3 + containOwner], args[2 + containOwner], args);
        }
        else if (args[1 + containOwner].ToString() == "包含")
        {
            if (args.Length > 3 + containOwner + end)
            {
                var value = (V)ChangeType<V>(args[3 + containOwner]);
                foreach (var item in oldData)
                {
                    var temp = item.Value;
                    if (temp.Equals(value))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                }
            }
            else
            {
                var key = (K)ChangeType<K>(args[2 + containOwner]);
                foreach (var item in oldData)
                {
                    if (item.Key.Equals(key))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        else if (args[1 + containOwner].ToString() == "不包含")
        {
            // Mirrors 包含: a match sets Result to 0 and returns false, and no match sets it to 1
            // and returns true.
            if (args.Length > 3 + containOwner + end)
            {
                var value = (V)ChangeType<V>(args[3 + containOwner]);
                foreach (var item in oldData)
                {
                    var temp = item.Value;
                    if (temp.Equals(value))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 0;
                        }
                        return false;
                    }
                }
                if (args[args.Length - 1] is Sign sign2)
                {
                    sign2.Result = 1;
                }
            }
            else
            {
                var key = (K)ChangeType<K>(args[2 + containOwner]);
                foreach (var item in oldData)
                {
                    if (item.Key.Equals(key))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 0;
                        }
                        return false;
                    }
                }
                if (args[args.Length - 1] is Sign sign2)
                {
                    sign2.Result = 1;
                }
            }
            return true;
        }
        else if (args[1 + containOwner].ToString() == "元素")
        {
            var key = (K)ChangeType<K>(args[2 + containOwner]);
            if (oldData.ContainsKey(key))
                return Judge(oldData[key], args[4 + containOwner], args[3 + containOwner], args);
            else
                return false;
        }
        else
        {
            // Fallback: the second field is a key, so ["D", "gold", "+10"] adds 10 to the value
            // under "gold" when that key exists.
            var key = (K)ChangeType<K>(args[1 + containOwner]);
            if (oldData.ContainsKey(key))
                oldData[key] = (V)ChangeType<V>(Calc(oldData[key], args[2 + containOwner]));
        }
        return oldData;
    }
    /// <summary>
    /// Normal, Prop and SpellCard map to the matching Player rate; any other DamageType also gets
    /// the spell card rate.
    /// </summary>
    public static float GetDamageRate(DamageType type)
    {
        switch (type)
        {
            case DamageType.Normal:
                return Player.Instance.NormalDamageRate;
            case DamageType.Prop:
                return Player.Instance.PropDamageRate;
            case DamageType.SpellCard:
                return Player.Instance.SpellCardDamageRate;
            default: break;
        }
        return Player.Instance.SpellCardDamageRate;
    }
    /// <summary>
    /// Returns false when args[0] names an owner that the given owner does not match, which makes
    /// EventTemplate return null. 敌人 accepts Boss, Enemy and EnemySummon, while each other tag
    /// accepts one OwnerType. Text that names no owner passes with containOwner left at 0.
    /// </summary>
    static bool ContainOwner(OwnerType owner, object arg0, ref int containOwner)
    {
        switch (arg0.ToString())
        {
            case "主角":
            case "玩家":
            case "Player":
            case "player":
                if (owner != OwnerType.Player)
                    return false;
                containOwner = 1;
                break;
            case "BOSS":
            case "Boss":
            case "boss":
                if (owner != OwnerType.Boss)
                    return false;
                containOwner = 1;
                break;
            case "敌人":
            case "Enemy":
            case "enemy":
                if (owner != OwnerType.Boss && owner != OwnerType.Enemy && owner != OwnerType.EnemySummon)
                    return false;
                containOwner = 1;
                break;
            case "BOSS召唤物":
            case "Boss召唤物":
            case "boss召唤物":
            case "敌人召唤物":
                if (owner != OwnerType.EnemySummon)
                    return false;
                containOwner = 1;
                break;
            case "主角召唤物":
            case "玩家召唤物":
            case "Player召唤物":
            case "player召唤物":
                if (owner != OwnerType.PlayerSummon)
                    return false;
                containOwner = 1;
                break;
            default:
                break;
        }
        return true;
    }
    /// <summary>
    /// Computes a new value from oldData and an operation whose first character picks the operator;
    /// with no operator, the text is added. Vectors and colours parse their operand with the
    /// matching StringTo parser, '*' takes a single float, and '=' replaces the value. Strings
    /// append on '+', replace on "*old-new" and are set on '='. Other types are read as numbers
    /// through TortabexToDouble, also accept '/', and return a double; 10 with "*1.5" gives 15.
    /// </summary>
    public static object Calc<T>(T oldData, object operation)
    {
        if (typeof(T) == typeof(Vector2))
        {
            Vector2 temp = (Vector2)(object)oldData;
            if (operation.ToString().Trim().StartsWith("+"))
            {
                return temp + StringToV2(operation.ToString().Replace("+", ""));
            }
            else if (operation.ToString().Trim().StartsWith("-"))
            {
                return temp - StringToV2(operation.ToString().Replace("-", ""));
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                return temp * TortabexToFloat(operation.ToString().Replace("*", ""));
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                return StringToV2(operation.ToString().Replace("=", ""));
            }
            else
            {
                return temp + StringToV2(operation.ToString());
            }
        }
        else if (typeof(T) == typeof(Vector3))
        {
            Vector3 temp = (Vector3)(object)oldData;
            if (operation.ToString().Trim().StartsWith("+"))
            {
                return temp + StringToV3(operation.ToString().Replace("+", ""));
            }
            else if (operation.ToString().Trim().StartsWith("-"))
            {
                return temp - StringToV3(operation.ToString().Replace("-", ""));
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                return temp * TortabexToFloat(operation.ToString().Replace("*", ""));
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                return StringToV3(operation.ToString().Replace("=", ""));
            }
            else
            {
                return temp + StringToV3(operation.ToString());
            }
        }
        else if (typeof(T) == typeof(Vector4))
        {
            Vector4 temp = (Vector4)(object)oldData;
            if (operation.ToString().Trim().StartsWith("+"))
            {
                return temp + StringToV4(operation.ToString().Replace("+", ""));
            }
            else if (operation.ToString().Trim().StartsWith("-"))
            {
                return temp - StringToV4(operation.ToString().Replace("-", ""));
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                return temp * TortabexToFloat(operation.ToString().Replace("*", ""));
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                return StringToV4(operation.ToString().Replace("=", ""));
            }
            else
            {
                return temp + StringToV4(operation.ToString());
            }
        }
        else if (typeof(T) == typeof(Color))
        {
            // Colour channels are combined one at a time and are not clamped, so sums can exceed
            // 1.
            Color temp = (Color)(object)oldData;
            if (operation.ToString().Trim().StartsWith("+"))
            {
                Color v4 = StringToColor(operation.ToString().Replace("+", ""));
                return new Color(temp.r + v4.r, temp.g + v4.g, temp.b + v4.b, temp.a + v4.a);
            }
            else if (operation.ToString().Trim().StartsWith("-"))
            {
                Color v4 = StringToColor(operation.ToString().Replace("-", ""));
                return new Color(temp.r - v4.r, temp.g - v4.g, temp.b - v4.b, temp.a - v4.a);
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                var v = TortabexToFloat(operation.ToString().Replace("*", ""));
                return new Color(temp.r * v, temp.g * v, temp.b * v, temp.a * v);
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                return StringToColor(operation.ToString().Replace("=", ""));
            }
            else
            {
                Color v4 = StringToColor(operation.ToString());
                return new Color(temp.r + v4.r, temp.g + v4.g, temp.b + v4.b, temp.a + v4.a);
            }
        }
        else if (typeof(T) == typeof(Color32))
        {
            Color32 temp = (Color32)(object)oldData;
            if (operation.ToString().Trim().StartsWith("+"))
            {
                Color32 v4 = (Color32)StringToColor(operation.ToString().Replace("+", ""));
                return new Color32((byte)(temp.r + v4.r), (byte)(temp.g + v4.g), (byte)(temp.b + v4.b), (byte)(temp.a + v4.a));
            }
            else if (operation.ToString().Trim().StartsWith("-"))
            {
                Color32 v4 = (Color32)StringToColor(operation.ToString().Replace("-", ""));
                return new Color32((byte)(temp.r - v4.r), (byte)(temp.g - v4.g), (byte)(temp.b - v4.b), (byte)(temp.a - v4.a));
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                var v = TortabexToFloat(operation.ToString().Replace("*", ""));
                return new Color32((byte)(temp.r * v), (byte)(temp.g * v), (byte)(temp.b * v), (byte)(temp.a * v));
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                // '=' returns a Color rather than a Color32. ChangeType<Color32> accepts a Color
                // and converts it, which is how EventTemplate stores the result.
                return StringToColor(operation.ToString().Replace("=", ""));
            }
            else
            {
                Color32 v4 = (Color32)StringToColor(operation.ToString());
                return new Color32((byte)(temp.r + v4.r), (byte)(temp.g + v4.g), (byte)(temp.b + v4.b), (byte)(temp.a + v4.a));
            }
        }
        else if (typeof(T) == typeof(string))
        {
            if (operation.ToString().Trim().StartsWith("+"))
            {
                return oldData.ToString() + operation.ToString().Replace("+", "");
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                // "hello" with "*l-L" splits the operand into "l" and "L" and gives "heLLo".
                var str = operation.ToString().Replace("*", "").Split('-');
                return oldData.ToString().Replace(str[0], str[1]);
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                return operation.ToString().Replace("=", "");
            }
            else
            {
                return oldData.ToString() + operation.ToString();
            }
        }
        else
        {
            if (operation.ToString().Trim().StartsWith("+") || operation.ToString().Trim().StartsWith("-"))
            {
                // A leading '-' is not removed, so TortabexToDouble reads it as a negative number and
                // adding it subtracts. A leading '+' is removed before parsing.
                return TortabexToDouble(oldData) + TortabexToDouble(operation.ToString().Replace("+", ""));
            }
            else if (operation.ToString().Trim().StartsWith("*"))
            {
                return TortabexToDouble(oldData) * TortabexToDouble(operation.ToString().Replace("*", ""));
            }
            else if (operation.ToString().Trim().StartsWith("/"))
            {
                return TortabexToDouble(oldData) / TortabexToDouble(operation.ToString().Replace("/", ""));
            }
            else if (operation.ToString().Trim().StartsWith("="))
            {
                return TortabexToDouble(operation.ToString().Replace("=", ""));
            }
            else
            {
                return TortabexToDouble(oldData) + TortabexToDouble(operation.ToString());
            }
        }
    }
    /// <summary>
    /// Tests value1 against value2 with the named operator and returns the outcome; when the test
    /// is true and the last of args is a Sign, its Result is set to 1. Vectors and colours support
    /// only equality and inequality, parsing value2 with the matching StringTo parser. Other types
    /// use TortabexToDouble numbers for ordering, trimmed text for equality, and substring search
    /// for 包含. An unknown operator gives false.
    /// </summary>
    public static bool Judge<T>(T value1, object value2, object opration, object[] args)
    {
        if (typeof(T) == typeof(Vector2))
        {
            Vector2 v8 = (Vector2)(object)value1;
            switch (opration.ToString())
            {
                case "等于":
                case "=":
                case "==":
                    // Unity's == on Vector2, Vector3, Vector4 and Color is an approximate
                    // comparison, not exact equality.
                    if (v8 == StringToV2(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;

                case "不等于":
                case "!=":
                    if (v8 != StringToV2(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
            }
        }
        else if (typeof(T) == typeof(Vector3))
        {
            var v8 = (Vector3)(object)value1;
            switch (opration.ToString())
            {
                case "等于":
                case "=":
                case "==":
                    if (v8 == StringToV3(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;

                case "不等于":
                case "!=":
                    if (v8 != StringToV3(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
            }
        }
        else if (typeof(T) == typeof(Vector4))
        {
            var v8 = (Vector4)(object)value1;
            switch (opration.ToString())
            {
                case "等于":
                case "=":
                case "==":
                    if (v8 == StringToV4(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;

                case "不等于":
                case "!=":
                    if (v8 != StringToV4(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
            }
        }
        else if (typeof(T) == typeof(Color))
        {
            var v8 = (Color)(object)value1;
            switch (opration.ToString())
            {
                case "等于":
                case "=":
                case "==":
                    if (v8 == StringToColor(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;

                case "不等于":
                case "!=":
                    if (v8 != StringToColor(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
            }
        }
        else if (typeof(T) == typeof(Color32))
        {
            var v8 = (Color32)(object)value1;
            switch (opration.ToString())
            {
                case "等于":
                case "=":
                case "==":
                    if (v8 == StringToColor(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;

                case "不等于":
                case "!=":
                    if (v8 != StringToColor(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
            }
        }
        else
        {
            switch (opration.ToString())
            {
                case "大于":
                case ">":
                    if (TortabexToDouble(value1) > TortabexToDouble(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
                case "小于":
                case "<":
                    if (TortabexToDouble(value1) < TortabexToDouble(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
                case "大于等于":
                case ">=":
                    if (TortabexToDouble(value1) >= TortabexToDouble(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
                case "小于等于":
                case "<=":
                    if (TortabexToDouble(value1) <= TortabexToDouble(value2))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
                case "等于":
                case "==":
                case "=":
                    // Equality compares text, so 1 and 1.0 are not equal here even though the
                    // ordering operators treat them as numbers.
                    if (value1.ToString().Trim() == value2.ToString().Trim())
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
                case "不等于":
                case "!=":
                    if (value1.ToString().Trim() != value2.ToString().Trim())
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
                case "包含":
                    if (value1.ToString().Trim().Contains(value2.ToString().Trim()))
                    {
                        if (args[args.Length - 1] is Sign sign)
                        {
                            sign.Result = 1;
                        }
                        return true;
                    }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Converts a field, usually text, to the type T names and returns it boxed for callers to
    /// cast. int uses int.Parse, so "2.5" is rejected, and float is cut to four decimals by
    /// TortabexToFloat. double uses double.Parse, vectors and colours use the StringTo parsers, and
    /// any other T gets the ToString text.
    /// </summary>
    public static object ChangeType<T>(object value)
    {
        if (typeof(T) == typeof(Vector2))
        {
            return StringToV2(value);
        }
        else if (typeof(T) == typeof(Vector3))
        {
            return StringToV3(value);
        }
        else if (typeof(T) == typeof(Vector4))
        {
            return StringToV4(value);
        }
        else if (typeof(T) == typeof(Color))
        {
            return StringToColor(value.ToString());
        }
        else if (typeof(T) == typeof(Color32))
        {
            // A Color32 or Color already produced by Calc passes through without a text round
            // trip.
            if (value is Color32)
                return value;
            if (value is Color color)
                return (Color32)color;
            return (Color32)StringToColor(value.ToString());
        }
        else if (typeof(T) == typeof(int))
        {
            return int.Parse(value.ToString()) as object;
        }
        else if (typeof(T) == typeof(float))
        {
            return TortabexToFloat(value.ToString()) as object;
        }
        else if (typeof(T) == typeof(double))
        {
            return double.Parse(value.ToString()) as object;
        }
        return value.ToString();
    }
    /// <summary>
    /// Splits text into its top-level bracket groups and returns each group's inner text, leaving
    /// nested brackets inside their group. "[A,1],[B,[C]]" gives "A,1" and "B,[C]", and text
    /// without '[' comes back as a single element. The text is expected to start with '[' and to
    /// have one separator character between groups, which the extra i++ skips.
    /// </summary>
    public static string[] Split(string content)
    {
        if (!content.Contains("["))
            return new string[] { content };
        List<string> list = new List<string>();
        int count = 0;
        int lastIndex = 0;
        for (int i = 0; i < content.Length; i++)
        {
            if (content[i] == '[')
                count++;
            if (content[i] == ']')
                count--;
            if (count == 0)
            {
                var str = content.Substring(lastIndex + 1, i - lastIndex - 1);
                list.Add(str);
                i++;
                lastIndex = i + 1;
            }
        }
        return list.ToArray();
    }

    public static float GetAngleDistance(float angle1, float angle2)
    {
        // Assumes both angles lie in [0, 360]: 350 and 10 differ by 340, which is folded to 20.
        return Mathf.Abs(angle1 - angle2) > 180 ? 360 - Mathf.Abs(angle1 - angle2) : Mathf.Abs(angle1 - angle2);
    }

    public static void DesSafe(GameObject go)
    {
        // Unity's overloaded null check also treats an already destroyed object as null.
        if (go != null)
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// Shifts a decimal string four places to the right by text manipulation: "1.5" becomes "15000"
    /// and "2.123456" becomes "21234", cutting off extra digits. The input must contain '.', which
    /// TortabexToFloat checks before calling.
    /// </summary>
    public static string StringAmplification10000(string str)
    {
        int index = str.IndexOf('.');
        str = str.Replace(".", "");
        int decimalPlaces = 4 - (str.Length - index);
        if (decimalPlaces > 0)
        {
            for (int i = 0; i < decimalPlaces; i++)
            {
                str = str + "0";
            }
        }
        else
        {
            str = str.Substring(0, index + 4);
        }
        return str;
    }

    public static float TortabexToFloat(object obj)
    {
        return TortabexToFloat(obj.ToString());
    }
    public static float TortabexToFloat(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        else if (str.Contains("."))
        {
            // Decimals go through the text shift and a division by 10000, so at most four decimal
            // places survive: "2.123456" gives 2.1234 and "-0.5" gives -0.5.
            return System.Convert.ToSingle(StringAmplification10000(str)) / 10000f;
        }
        else
        {
            return System.Convert.ToSingle(str);
        }
    }

    public static double TortabexToDouble(object obj)
    {
        return TortabexToDouble(obj.ToString());
    }

    public static double TortabexToDouble(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }

        // The value is parsed as a float and then widened, so it has float precision and at most
        // four decimal places.
        return (float)(TortabexToFloat(str));
    }
    /// <summary>
    /// Copies world position and rotation but local scale, so under parents with different scales
    /// the world size can differ.
    /// </summary>
    public static void CopyTransfrom(Transform self, Transform target)
    {
        self.position = target.position;
        self.eulerAngles = target.eulerAngles;
        self.localScale = target.localScale;
    }

    /// <summary>
    /// Collects materials depth-first from transform and all its descendants into the caller's
    /// list. Renderer.materials returns this renderer's own material instances, so changing them
    /// leaves shared materials used elsewhere alone.
    /// </summary>
    public static void GetMaterials(Transform transform, List<Material> materials)
    {
        if (materials == null)
            materials = new List<Material>();
        Renderer renderer = transform.GetComponent<Renderer>();
        if (renderer != null)
        {
            Material[] ms = renderer.materials;
            if (ms != null && ms.Length > 0)
            {
                foreach (var temp in ms)
                {
                    materials.Add(temp);
                }
            }
        }
        foreach (Transform item in transform)
        {
            GetMaterials(item, materials);
        }
    }
    /// <summary>
    /// Fades every material with a _Color property on go and its children. Fade-in activates go,
    /// sets alpha to 0 and tweens back to each material's original alpha. Fade-out tweens alpha to
    /// 0, then destroys go, or deactivates it when autoDes is false, and restores the original
    /// colour so a reused object is visible again. isRealTime goes to DOTween's SetUpdate, which
    /// makes the tween ignore Time.timeScale.
    /// </summary>
    public static void 特效淡入淡出(GameObject go, bool fadeIn, float time, bool autoDes = true, bool isRealTime = false)
    {
        if (go != null)
        {
            List<Material> ms = new List<Material>();
            GetMaterials(go.transform, ms);
            if (fadeIn)
            {
                go.SetActive(true);
                foreach (var item in ms)
                {
                    Color oldColor = item.GetColor("_Color");
                    float num = 0;
                    item.SetColor("_Color", new Color(oldColor.r, oldColor.g, oldColor.b, 0));
                    // The getter and setter lambdas capture num, which holds the tween's current
                    // alpha; the setter rebuilds the colour from the saved RGB at each step.
                    DOTween.To(() => { return num; }, (a) =>
                    {
                        num = a;
                        Color c = new Color(oldColor.r, oldColor.g, oldColor.b, num);
                        item.SetColor("_Color", c);
                    }, oldColor.a, time).SetUpdate(isRealTime);
                }
            }
            else
            {
                foreach (var item in ms)
                {
                    Color oldColor = item.GetColor("_Color");
                    float num = oldColor.a;
                    var t = DOTween.To(() => { return num; }, (a) =>
                    {
                        num = a;
                        Color c = new Color(oldColor.r, oldColor.g, oldColor.b, num);
                        item.SetColor("_Color", c);
                    }, 0, time).SetUpdate(isRealTime);
                    // The handler is added per material, so it runs once for each material as its
                    // tween completes.
                    t.onComplete = t.onComplete + (() =>
                    {
                        {
                            if (go != null && autoDes)
                                Destroy(go);
                            else if (go != null)
                                go.SetActive(false);
                        }
                        item.SetColor("_Color", oldColor);
                    });
                }
            }
        }
    }
    /// <summary>
    /// Uses whole seconds only, so 3725.9 becomes "01:02:05"; hours are not capped at 24 and may
    /// show more than two digits.
    /// </summary>
    public static string GetTimeString(float second)
    {
        int num = ((int)second);
        int second0 = (num) % 60;
        int minute = (num / 60) % 60;
        int hour = num / 3600;
        return (hour > 9 ? hour.ToString() : ("0" + hour)) + ":" + (minute > 9 ? minute.ToString() : ("0" + minute)) + ":" + (second0 > 9 ? second0.ToString() : ("0" + second0));
    }
    /// <summary>
    /// SetActive(true) makes the clone visible even if the prefab is saved inactive; with autoDes
    /// the clone is destroyed 5 s later.
    /// </summary>
    public static GameObject ShowEffect(GameObject prefab, Vector3 pos, bool autoDes = true)
    {
        if (prefab == null)
        {
            return null;
        }
        var obj = Instantiate(prefab);
        obj.SetActive(true);
        obj.transform.position = pos;
        if (autoDes)
            Destroy(obj, 5);
        return obj;
    }

    public static bool InRange(Vector3 pos, Vector4 range)
    {
        // Uses strict bounds in the (top, bottom, left, right) layout also read by
        // GetRandomV2ForemV4; z is ignored, and a point on an edge counts as outside.
        if (pos.x < range.w && pos.x > range.z &&
            pos.y < range.x && pos.y > range.y)
            return true;
        return false;
    }

    /// <summary>
    /// Inserts addStr before every '.', so "fx/spark.prefab" with "_2" gives "fx/spark_2.prefab"; a
    /// path with more dots gets the text before each one.
    /// </summary>
    public static string PathAdd(string path, string addStr)
    {
        return path.Replace(".", addStr + ".");
    }
    /// <summary>
    /// Takes an object from PoolMgr under poolName, places it, and returns it to the same pool
    /// after recycleTime seconds through a millisecond timer. An angle of 0 leaves the rotation the
    /// pooled object already has.
    /// </summary>
    public static void ShowEffect(Vector2 pos, string poolName, float angle = 0, float recycleTime = 2)
    {
        var go = PoolMgr.Spawn(poolName);
        go.SetActive(true);
        if (angle != 0)
        {
            go.transform.eulerAngles = new Vector3(0, 0, angle);
        }
        go.transform.position = pos;
        TimeManager.Timer.AddTimeTask((t) =>
        {
            PoolMgr.Recycle(go, poolName);
        }, recycleTime * 1000, TimeUnit.Millisecond, 1);
    }
    public static void ShowEffect(Vector2 pos, EnumEffect prefabEnum, float angle = 0, float recycleTime = 2)
    {
        // The enum member's name serves as the pool name; EnumEffect.Null spawns nothing.
        if (prefabEnum != EnumEffect.Null)
        {
            ShowEffect(pos, prefabEnum.ToString(), angle, recycleTime);
        }
    }

    public static GameObject ShowEffect(Vector2 pos, GameObject effectPrefab, float angle = 0, float desTime = 5)
    {
        if (effectPrefab == null)
        {
            return null;
        }
        var effectObj = Instantiate(effectPrefab);
        if (angle != 0)
        {
            effectObj.transform.eulerAngles = new Vector3(0, 0, angle);
        }
        effectObj.transform.position = pos;
        // A desTime of 0 keeps the instance, leaving its lifetime to the caller.
        if (desTime != 0)
            Destroy(effectObj, desTime);
        return effectObj;
    }

    /// <summary>
    /// Returns the point where segments A and B cross, or Vector3.zero when both are vertical, both
    /// are horizontal, or the lines cross outside either segment. Lines use slope-intercept form,
    /// and a vertical segment is handled by fixing x. For (0,0)-(2,2) and (0,2)-(2,0), the slopes
    /// are 1 and -1 and the intercepts 0 and 2, so x = (0 - 2) / (-1 - 1) = 1 and y = 1, inside
    /// both: (1, 1, 0). z is ignored.
    /// </summary>
    public static Vector3 GetIntersection(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
    {
        //线段1两点
        float x1 = lineAStart.x;
        float y1 = lineAStart.y;
        float x2 = lineAEnd.x;
        float y2 = lineAEnd.y;
        //线段2两点
        float x3 = lineBStart.x;
        float y3 = lineBStart.y;
        float x4 = lineBEnd.x;
        float y4 = lineBEnd.y;
        if (x1 == x2 && x3 == x4 && x1 == x3)//判断如果两个线段都是垂直的
        {
            return Vector3.zero;//那么尼玛就不相交了，计算都省了
        }
        if (y1 == y2 && y3 == y4 && y1 == y3)//判断如果两个线段都是水平的
        {
            return Vector3.zero;//那么尼玛就不相交了，计算都省了
        }
        if (x1 == x2 && x3 == x4)
        {
            return Vector3.zero;
        }
        if (y1 == y2 && y3 == y4)
        {
            return Vector3.zero;
        }
        //两线段相交
        float x, y;
        if ((x1 == x2))//如果x1=x2，那么AB与X轴垂直
        {
            float k2 = (y4 - y3) / (x4 - x3);//计算出CD斜率
            float b2 = (-k2 * x3 + y3);//得出CD线段所在直线的Y轴截距
            x = x1;//计算交点的x值
            y = (b2 + k2 * x1);//计算交点的y值
        }
        else if ((x3 == x4))//如果x3=x4,那么CD与X轴垂直
        {
            float k1 = (y2 - y1) / (x2 - x1);//计算出AB线段所在直线的斜率
            float b1 = (-k1 * x1 + y1);//计算出AB线段所在直线的Y轴截距
            x = x3;//计算交点的x值
            y = (b1 + k1 * x);//计算交点的y值
        }
        else
        {
            float k1 = (y2 - y1) / (x2 - x1);
            float b1 = (-k1 * x1 + y1);
            float k2 = (y4 - y3) / (x4 - x3);
            float b2 = (-k2 * x3 + y3);

            x = (b1 - b2) / (k2 - k1);
            y = (b2 + k2 * x);
        }
        if (IsInsideLine(lineAStart, lineAEnd, x, y) && IsInsideLine(lineBStart, lineBEnd, x, y))
        {
            return new Vector3(x, y, 0);
        }
        else
        {
            return Vector3.zero;
        }
    }
    private static bool IsInsideLine(Vector3 start, Vector3 end, float x, float y)
    {
        // An inclusive bounding-box test in either direction of the segment; since the point
        // already lies on the line, being inside the box puts it on the segment.
        return (x >= start.x && x <= end.x || x >= end.x && x <= start.x) && (y >= start.y && y <= end.y || y >= end.y && y <= start.y);
    }

    /// <summary>
    /// Returns the numbers 0 to count-1 in random order by repeatedly drawing and removing one.
    /// Each draw reseeds Unity's shared generator from the time of day plus the incremented
    /// UniqueID, which also leaves UnityEngine.Random in that seeded state for later callers.
    /// </summary>
    public static List<int> GetRandomIndexList(int count)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < count; i++)
        {
            list.Add(i);
        }
        List<int> list1 = new List<int>();
        while (list.Count > 0)
        {
            UniqueID++;
            UnityEngine.Random.InitState(int.Parse(DateTime.Now.ToString("HHmmssfff")) + UniqueID);
            var index = UnityEngine.Random.Range(0, list.Count);
            var value = list[index];
            list.Remove(value);
            list1.Add(value);
        }
        return list1;
    }
    public static string TimeToString1(float time)
    {
        // Shows minutes and seconds only, and minutes keep growing past 59, so 3725 gives "62:05".
        int temp = (int)time;
        var m = temp / 60 > 9 ? (temp / 60).ToString() : ("0" + temp / 60);
        var s = temp % 60 > 9 ? (temp % 60).ToString() : ("0" + temp % 60);
        return m + ":" + s;
    }
    public static string TimeToString(float time)
    {
        // Uses the same format as GetTimeString, so 3725 gives "01:02:05".
        int temp = (int)time;
        var h = (temp / 3600) > 9 ? (temp / 3600).ToString() : ("0" + temp / 3600);
        var m = ((temp % 3600) / 60) > 9 ? ((temp % 3600) / 60).ToString() : ("0" + (temp % 3600) / 60);
        var s = (temp % 60) > 9 ? (temp % 60).ToString() : ("0" + temp % 60);
        return h + ":" + m + ":" + s;
    }
    public static string TimeToString2(float time)
    {
        int temp = (int)time;
        var m = temp / 60 > 9 ? (temp / 60).ToString() : ("0" + temp / 60);
        var s = temp % 60 > 9 ? (temp % 60).ToString() : ("0" + temp % 60);
        // The third part is the fractional second scaled by 60 (0–59), so 65.5 gives "01:05:30".
        int ms = (int)((time - Mathf.FloorToInt(time)) * 60f);
        return m + ":" + s + ":" + (ms > 9 ? ms.ToString() : ("0" + ms));
    }

    /// <summary>
    /// Sums each character's advance width in pixels at the Text's size and style.
    /// RequestCharactersInTexture comes first so the glyphs are in the font texture before
    /// GetCharacterInfo reads them.
    /// </summary>
    public static int CalculateLengthOfText(string message, Text tex)
    {
        int totalLength = 0;

        Font myFont = tex.font;
        myFont.RequestCharactersInTexture(message, tex.fontSize, tex.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();

        char[] arr = message.ToCharArray();

        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, tex.fontSize, tex.fontStyle);
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }

    public static float Remap(float value, float oldMin, float oldMax, float newMin, float newMax)
    {
        // oldMax must differ from oldMin or the division is by zero; values outside the old range
        // extend past the new range.
        float oldRange = oldMax - oldMin;
        float newRange = newMax - newMin;
        // value is shifted by oldMin before scaling. Example: 5 in
        // [0,10] mapped to [0,100] gives 50.
        return newMin + (((value - oldMin) / oldRange) * newRange);
    }
    /// <summary>
    /// 通过角度获取椭圆运动坐标
    /// </summary>
    /// <param name="a">半长轴为a</param>
    /// <param name="b">半短轴为b</param>
    /// <param name="angle">角度0~-360</param>
    /// <returns></returns>
    public static Vector2 GetArcPoint(float a, float b, float angle)
    {
        // Converts to radians, then uses the polar form of an ellipse with semi-axis a along x and
        // b along y: angle 0 gives (a, 0) and 90 gives about (0, b).
        angle = angle * Mathf.PI / 180;
        var x = (a * b * Mathf.Cos(angle)) / Mathf.Sqrt(Mathf.Pow(a * Mathf.Sin(angle), 2f) + Mathf.Pow(b * Mathf.Cos(angle), 2));
        var y = (a * b * Mathf.Sin(angle)) / Mathf.Sqrt(Mathf.Pow(a * Mathf.Sin(angle), 2f) + Mathf.Pow(b * Mathf.Cos(angle), 2));
        return new Vector2(x, y);
    }

    /// <summary>
    /// Treats both lists as sets: they are equal when each element of one appears in the other,
    /// ignoring a missing element whose ID is -1. With fuka, elements must also match position by
    /// position up to list1.Count using !=.
    /// </summary>
    public static bool IsEqual1(List<Prop> list1, List<Prop> list2, bool fuka = false)
    {
        bool equal = true;
        list1.ForEach((a) =>
        {
            if (!list2.Contains(a))
            {
                if (a.ID != -1)
                {
                    equal = false;
                }
            }
        });
        list2.ForEach((a) =>
        {
            if (!list1.Contains(a))
            {
                if (a.ID != -1)
                {
                    equal = false;
                }
            }
        });
        if (fuka)
        {
            for (int i = 0; i < list1.Count; i++)
            {
                if (list1[i] != list2[i])
                {
                    equal = false;
                }
            }
        }
        return equal;
    }
    /// <summary>
    /// Checks membership in both directions only, ignoring order and duplicate counts, so [1, 1, 2]
    /// equals [2, 1, 2].
    /// </summary>
    public static bool IsEqual<T>(List<T> list1, List<T> list2)
    {
        bool equal = true;
        list1.ForEach((a) =>
        {
            if (!list2.Contains(a))
            {
                equal = false;
            }
        });
        list2.ForEach((a) =>
        {
            if (!list1.Contains(a))
            {
                equal = false;
            }
        });
        return equal;
    }

    public static bool OutScreen(Vector3 positon)
    {
        // True when the point lies more than 5% of the viewport outside an edge of Camera.main's
        // view, so objects just past the border still count as on screen.
        var vp = Camera.main.WorldToViewportPoint(positon);
        if (vp.x > 1.05f || vp.x < -0.05 || vp.y > 1.05f || vp.y < -0.05f)
        {
            return true;
        }
        return false;
    }
}
