/*
 * Converts between delimited text tables and objects by reflection over a type's public instance
 * fields. Writing goes through ToText, which emits a header row of field names and then one row
 * per object, formatting each cell by field type with the invariant culture. Reading goes through
 * ToObjects, which maps columns to fields by header name, creates each object with its
 * parameterless constructor and parses each cell by field type, handing other types to
 * caller-supplied ToValue callbacks. The folder and File helpers read matching files as UTF-8 and
 * feed them to that same parser; the CSV and TSV variants differ only in separator and file
 * pattern.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Globalization;
using System.IO;
using System;
using UnityEngine;

public static class UniCSV
{
	/// <summary>
	/// Column separators that the CSV and TSV variants pass to ToText and ToObjects.
	/// </summary>
	public static char separatorComma
	{
		get { return ','; }
	}
	
	public static char separatorTab
	{
		get { return '\t'; }
	}

    /// <summary>
    /// テキストに保存する
    /// </summary>
    private static string ToText<T>(FieldInfo field, T obj, char separator)
    {
        string w = string.Empty;
        if (obj == null)
        {
            return w;
        }

        if (field.FieldType == typeof(Vector2))
        {
            w = Vector2ToString((Vector2)field.GetValue(obj));
        }
        else if (field.FieldType == typeof(Vector3))
        {
            w = Vector3ToString((Vector3)field.GetValue(obj));
        }
        else if (field.FieldType == typeof(Quaternion))
        {
            w = QuaternionToString((Quaternion)field.GetValue(obj));
        }
        else if (field.FieldType == typeof(Color))
        {
            w = ColorToString((Color)field.GetValue(obj));
        }
        else if (field.FieldType == typeof(Color32))
        {
            w = Color32ToString((Color32)field.GetValue(obj));
        }
        else if (field.FieldType == typeof(int[]))
        {
            w = ArrayToString((int[])field.GetValue(obj), null, ',');
        }
        else if (field.FieldType == typeof(float[]))
        {
            w = ArrayToString((float[])field.GetValue(obj), null, ',');
        }
        else if (field.FieldType == typeof(bool[]))
        {
            w = ArrayToString((bool[])field.GetValue(obj), null, ',');
        }
        else if (field.FieldType == typeof(string[]))
        {
            w = ArrayToString((string[])field.GetValue(obj), null, '|');
        }
        else if (field.FieldType == typeof(Vector2[]))
        {
            w = ArrayToString((Vector2[])field.GetValue(obj), Vector2ToString, '|');
        }
        else if (field.FieldType == typeof(Vector3[]))
        {
            w = ArrayToString((Vector3[])field.GetValue(obj), Vector3ToString, '|');
        }
        else
        {
            // Any other type, such as int, float or bool, is written with the invariant culture,
            // so 1.5f becomes "1.5" and true becomes "True", both readable by ToFloat and ToBool.
            var obj2 = field.GetValue(obj);
            if (obj2 != null)
            {
                w = Convert.ToString(obj2, CultureInfo.InvariantCulture);
            }
        }
        return w;
    }

    /// <summary>
    /// テキストに保存する
    /// </summary>
    public static string ToText<T>(T objcts, char separator = ',')
    {
        string w = string.Empty;
        
        var type = typeof(T);
        var fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
        foreach (var field in fields)
        {
            w += field.Name;
            w += separator;
        }
        // Drops the separator after the last name, so fields a and b give "a,b" rather than
        // "a,b,".
        w = w.Remove(w.Length - 1);
        w += "\n";


        foreach (var field in fields)
        {
            w += ToText(field, objcts, separator);
            w += separator;
        }
        w = w.Remove(w.Length - 1);
        w += "\n";
        return w;
    }

    /// <summary>
    /// テキストに保存する
    /// </summary>
    public static string ToText<T>(T[] objcts, char separator = ',')
    {
        string w = string.Empty;

        var type = typeof(T);
        var fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
        foreach (var field in fields)
        {
            w += field.Name;
            w += separator;
        }
        w = w.Remove(w.Length - 1);
        w += "\n";


        foreach (var obj in objcts)
        {
            foreach (var field in fields)
            {
                w += ToText(field, obj, separator);
                w += separator;
            }
            w = w.Remove(w.Length - 1);
            w += "\n";
        }
        return w;
    }

	/// <summary>
	/// Toes CS.
	/// </summary>
	/// <returns>To CSV.</returns>
	public static string ToCSV<T>(T[] objcts)
	{
        return ToText(objcts, separatorComma);        
	}

    /// <summary>
    /// Toes CS.
    /// </summary>
    /// <returns>To TSV.</returns>
    public static string ToTSV<T>(T[] objcts)
    {
        return ToText(objcts, separatorTab);
    }


    /// <summary>
    /// Toes CS.
    /// </summary>
    /// <returns>To CSV.</returns>
    public static string ToCSV<T>(T objcts)
    {
        return ToText(objcts, separatorComma);
    }

    /// <summary>
    /// Toes CS.
    /// </summary>
    /// <returns>To TSV.</returns>
    public static string ToTSV<T>(T objcts)
    {
        return ToText(objcts, separatorTab);
    }

	/// <summary>
	/// Gets the texts.
	/// </summary>
	/// <returns>The texts.</returns>
	/// <param name="path">Path.</param>
	public static List<File> GetFiles(string path, string extension = "*.csv", ToValue[] toValue = null)
	{
        string[] filePaths = null;
        var texts = GetTexts(path, out filePaths, extension);

		var files_ = new List<File>();
		for (int i = 0; i < texts.Length; i++) {
			var file_ = new File (texts [i], filePaths[i], extension);
			files_.Add (file_);
		}

		return files_;
	}

    /// <summary>
    /// Reads each file matching the pattern in the folder itself, not its subfolders, as UTF-8,
    /// returning the texts in the order Directory.GetFiles lists them.
    /// </summary>
    public static string[] GetTexts(string folderPath, string extension = "*.csv")
    {
        var filePaths = Directory.GetFiles(folderPath, extension, SearchOption.TopDirectoryOnly);

        var texts = new string[filePaths.Length];
        for (int i = 0; i < filePaths.Length; i++)
        {
            texts[i] = CustomUtility.ReadText(filePaths[i], Encoding.UTF8);
        }
        return texts;
    }

    /// <summary>
    /// Same read, but also hands back the matched paths so that filePaths[i] is the source of
    /// texts[i].
    /// </summary>
    public static string[] GetTexts(string folderPath, out string[] filePaths, string extension = "*.csv")
    {
        filePaths = Directory.GetFiles(folderPath, extension, SearchOption.TopDirectoryOnly);

        var texts = new string[filePaths.Length];
        for (int i = 0; i < filePaths.Length; i++)
        {
            texts[i] = CustomUtility.ReadText(filePaths[i], Encoding.UTF8);
        }
        return texts;
    }

	/// <summary>
	/// Gets the CS v files.
	/// </summary>
	/// <returns>The CS v files.</returns>
	/// <param name="folderPath">Folder path.</param>
	public static string[] GetCSVFiles(string folderPath)
	{
        return GetTexts(folderPath, "*.csv");
	}

    /// <summary>
    /// Gets the TSV files.
    /// </summary>
    /// <returns>The TSV files.</returns>
    /// <param name="folderPath">Folder path.</param>
    public static string[] GetTSVFiles(string folderPath)
    {
        return GetTexts(folderPath, "*.tsv");
    }
 
 
	// フォルダからオブジェクトを生成
	public static List<T> ToObjectsFromFolder<T>(string path, string extension = "*.csv", char separator = ',', ToValue[] toValue = null)
	{
        var filePaths = Directory.GetFiles(path, extension, SearchOption.TopDirectoryOnly);

        var texts = new string[filePaths.Length];
		var objects = new List<T>();
		for (int j = 0; j < filePaths.Length; j++) {
			Debug.Log ("to objects from folder... " + filePaths[j]);
			texts [j] = CustomUtility.ReadText (filePaths[j], Encoding.UTF8);
			var objs = new List<T> (ToObjects<T> (texts [j], separator, toValue));
			objects.AddRange (objs);
		}
		return objects;
	}

    /// <summary>
    /// フォルダからオブジェクトを生成します
    /// </summary>
	public static List<T> CSVToObjectsFromFolder<T>(string path, ToValue[] toValue = null)
	{
        return ToObjectsFromFolder<T>(path, "*.csv", separatorComma, toValue);
    }

	/// <summary>
	/// フォルダからオブジェクトを生成します
	/// </summary>
	public static List<T> TSVToObjectsFromFolder<T>(string path, ToValue[] toValue = null)
	{
		return ToObjectsFromFolder<T>(path, "*.tsv", separatorTab, toValue);
	}

    /// <summary>
    /// CSVファイルを読み込むどんなオブジェクトも生成できます
    /// </summary>
	public static List<T> ToObjects<T>(string[] texts, char separator = ',', ToValue[] toValue = null)
	{
		var objects = new List<T>();
		foreach (var text in texts)
		{
			var objs = new List<T> (ToObjects<T> (text, separator, toValue));
			objects.AddRange (objs);
		}
		return objects;
    }

	/// <summary>
	/// CSVファイルを読み込むどんなオブジェクトも生成できます
	/// </summary>
	public static List<T> CSVToObjects<T>(string[] texts, ToValue[] toValue = null)
	{
        return ToObjects<T>(texts, separatorComma, toValue);
    }

    /// <summary>
    /// CSVファイルを読み込むどんなオブジェクトも生成できます
    /// </summary>
	public static List<T> CSVToObjects<T>(string text, ToValue[] toValue = null)
	{
        return ToObjects<T>(text, separatorComma, toValue);
    }

    /// <summary>
    /// TSVファイルを読み込むどんなオブジェクトも生成できます
    /// </summary>
	public static List<T> TSVToObjects<T>(string[] texts, ToValue[] toValue = null)
	{
		return ToObjects<T>(texts, separatorTab, toValue);
	}

	/// <summary>
	/// TSVファイルを読み込むどんなオブジェクトも生成できます
	/// </summary>
	public static List<T> TSVToObjects<T>(string text, ToValue[] toValue = null)
	{
		return ToObjects<T>(text, separatorTab, toValue);
    }

    /// <summary>
    /// CSVファイルを読み込むどんなオブジェクトも生成できます
    /// </summary>
    public static List<T> ToObjects<T>(string text, char separator = ',', ToValue[] toValue = null)
    {
        var objects = new List<T>();
        var type = typeof(T);
        // Only public instance fields can be filled; properties and private fields are ignored.
        List<FieldInfo> fields = new List<FieldInfo>(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
        var datas = text.Split('\n');
        // The header keeps any trailing '\r' here; it is stripped from each name in the loop
        // below.
        var fieldArray = datas[0].Split(separator);

        // Starts at 1 so the header row is not read as data.
        for (int i = 1; i < datas.Length; i++)
        {
            // Skips any line without a separator, such as blank lines, the empty piece after a
            // final newline, and rows holding a single cell.
            if (datas[i].Contains(string.Empty + separator) == false)
            {
                continue;
            }
            var data = datas[i];
            data = data.TrimEnd('\r', '\n');
            // Cells are split plainly with no quoting, so a cell containing the separator spills
            // into the next columns; comma-joined vectors, colors and number lists keep their
            // shape only when the separator is not a comma, such as tab.
            var objArray = data.Split(separator);

            // 引数なしのコンストラクタ
            T obj = (T)type.InvokeMember(null, BindingFlags.CreateInstance, null, null, null);
            // Columns are driven by the header, so every data row needs at least as many cells as
            // the header or objArray[j] throws IndexOutOfRangeException; extra cells are ignored.
            for (int j = 0; j < fieldArray.Length; j++)
            {
                var fieldName = fieldArray[j];
                // Removes line-break characters, mainly the '\r' left on the last header name of a
                // CRLF file, so the name can match a field.
                fieldName = fieldName.Replace("\r\n", string.Empty);
                fieldName = fieldName.Replace("\n", string.Empty);
                fieldName = fieldName.Replace("\r", string.Empty);
                // Lookup is by exact, case-sensitive field name, so header columns may appear in
                // any order; an unknown name is logged and its column skipped.
                var field_ = fields.Find(f => f.Name == fieldName);
                if (field_ == null)
                {
                    Debug.LogWarning("存在しないフィールド名です " + fieldName);
                    continue;
                }

                var fieldType = field_.FieldType;
                var data_ = objArray[j];

                if (fieldType == typeof(int))
                {
                    field_.SetValue(obj, ToInt(data_));
                }

                else if (fieldType == typeof(uint))
                {
                    // A uint cell is read as a float and cast, so "7" gives 7 and "7.9" gives 7,
                    // since the cast drops the fraction.
                    field_.SetValue(obj, (uint)ToFloat(data_));
                }

                else if (fieldType == typeof(byte))
                {
                    field_.SetValue(obj, ToByte(data_));
                }

                else if (fieldType == typeof(float))
                {
                    field_.SetValue(obj, ToFloat(data_));
                }
                else if (fieldType == typeof(string))
                {
                    // Strings are stored as written, with surrounding spaces kept.
                    field_.SetValue(obj, data_);
                }
                else if (fieldType == typeof(bool))
                {
                    field_.SetValue(obj, ToBool(data_));
                }
                else if (fieldType == typeof(Color))
                {
                    field_.SetValue(obj, ToColor(data_));
                }
                else if (fieldType == typeof(Color32))
                {
                    field_.SetValue(obj, ToColor32(data_));
                }
                else if (fieldType == typeof(Vector2))
                {
                    field_.SetValue(obj, ToVector2(data_));
                }
                else if (fieldType == typeof(Vector3))
                {
                    field_.SetValue(obj, ToVector3(data_));
                }
                else if (fieldType == typeof(Quaternion))
                {
                    field_.SetValue(obj, ToQuaternion(data_));
                }
                else if (fieldType == typeof(int[]))
                {
                    // Cells of number and bool arrays or lists are split on ',' and cells of
                    // vector, color and quaternion arrays on '|', with empty entries dropped by
                    // ToArray.
                    field_.SetValue(obj, ToArray(data_, ToInt, ','));
                }
                else if (fieldType == typeof(float[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToFloat, ','));
                }
                else if (fieldType == typeof(bool[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToBool, ','));
                }
                else if (fieldType == typeof(string[]))
                {
                    // A string array is split on '|' without empty parts, so "a||b" gives ["a",
                    // "b"]; when nothing remains, the field keeps its constructor value instead of
                    // becoming an empty array.
                    var strings = data_.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (strings.Length > 0)
                    {
                        field_.SetValue(obj, strings);
                    }
                }
                else if (fieldType == typeof(Vector2[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToVector2, '|'));
                }
                else if (fieldType == typeof(Vector3[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToVector3, '|'));
                }
                else if (fieldType == typeof(Color[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToColor, '|'));
                }
                else if (fieldType == typeof(Color32[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToColor32, '|'));
                }
                else if (fieldType == typeof(Quaternion[]))
                {
                    field_.SetValue(obj, ToArray(data_, ToQuaternion, '|'));
                }
                else if (fieldType == typeof(List<int>))
                {
                    field_.SetValue(obj, new List<int>(ToArray(data_, ToInt, ',')));
                }
                else if (fieldType == typeof(List<float>))
                {
                    field_.SetValue(obj, new List<float>(ToArray(data_, ToFloat, ',')));
                }
                else if (fieldType == typeof(List<bool>))
                {
                    field_.SetValue(obj, new List<bool>(ToArray(data_, ToBool, ',')));
                }
                else if (fieldType == typeof(List<string>))
                {
                    var strings = data_.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (strings.Length > 0)
                    {
                        field_.SetValue(obj, new List<string>(strings));
                    }
                }
                else if (fieldType == typeof(HashSet<string>))
                {
                    var strings = data_.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (strings.Length > 0)
                    {
                        field_.SetValue(obj, new HashSet<string>(strings));
                    }
                }
                else if (toValue != null)
                {
                    foreach (var toValue_ in toValue)
                    {
                        toValue_(field_, obj, data_);
                    }
                }

            }
            objects.Add(obj);
        }
        return objects;
    }

    /// <summary>
    /// Splits text on separator, drops empty pieces and converts each with func: "1,,2" with ToInt
    /// gives [1, 2], and empty text gives an empty array; a null func gives null instead of an
    /// array.
    /// </summary>
    public static T[] ToArray<T>(string text, Func<string, T> func, char separator) 
    {
        if (func == null)
        {
            return null;
        }
        var texts = text.Split(new char[] { separator }, System.StringSplitOptions.RemoveEmptyEntries);
        var objects = new List<T>();
        if (texts.Length > 0)
        {
            for (int i = 0; i < texts.Length; i++)
            {
                objects.Add(func(texts[i]));
            }
        }
        return objects.ToArray();
    }

	/// <summary>
	/// Tos the byte.
	/// </summary>
	/// <returns>The byte.</returns>
	/// <param name="text">Text.</param>
	public static byte ToByte(string text)
	{
		if(text == null || text == string.Empty)
		{
			return 0;
		}
		return byte.Parse(text);		
	}

	/// <summary>
	/// Tos the int.
	/// </summary>
	/// <returns>The int32.</returns>
	/// <param name="text">Text.</param>
	public static int ToInt(string text)
	{
		if(text == null || text == string.Empty)
		{
			return 0;
		}
		int v = 0;
		try {
			v = int.Parse(text);
		}catch (System.FormatException) {
			Debug.Log("int parse error " + text);
		}
		return v;			
	}

	/// <summary>
	/// Tos the float.
	/// </summary>
	/// <returns>The float32.</returns>
	/// <param name="text">Text.</param>
	public static float ToFloat(string text)
	{
		if(text == null || text == string.Empty)
		{
			return 0f;
		}
		// Uses the invariant number format. Null or empty gives 0.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Tos the bool.
	/// </summary>
	/// <returns>The bool.</returns>
	/// <param name="text">Text.</param>
	public static bool ToBool(string text)
	{
		if(text == null || text == string.Empty)
		{
			return false;
		}
		return bool.Parse(text);
	}

	/// <summary>
	/// Tos the vector2.
	/// </summary>
	/// <returns>The vector2.</returns>
	/// <param name="text">Text.</param>
	public static Vector2 ToVector2(string text)
	{
		if(text == null || text == string.Empty)
		{
			return Vector2.zero;
		}
		string[] splitValues = text.Split(',');
		var x = float.Parse(splitValues[0], CultureInfo.InvariantCulture);
		var y = float.Parse(splitValues[1], CultureInfo.InvariantCulture);
		return new Vector2(x, y);
	}

	/// <summary>
	/// Tos the vector3.
	/// </summary>
	/// <returns>The vector3.</returns>
	/// <param name="text">Text.</param>
	public static Vector3 ToVector3(string text)
	{
		if(text == null || text == string.Empty)
		{
			// Vector2.zero converts implicitly, so empty text gives (0, 0, 0).
			return Vector2.zero;
		}


		// Needs at least three comma-separated parts; extra parts are ignored.
		string[] splitValues = text.Split(',');
		var x = float.Parse(splitValues[0], CultureInfo.InvariantCulture);
		var y = float.Parse(splitValues[1], CultureInfo.InvariantCulture);
		var z = float.Parse(splitValues[2], CultureInfo.InvariantCulture);
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Tos the quaternion.
	/// </summary>
	/// <returns>The quaternion.</returns>
	/// <param name="text">Text.</param>
	public static Quaternion ToQuaternion(string text)
	{
		if(text == null || text == string.Empty)
		{
            // Empty text gives all four components zero, not the identity rotation (0, 0, 0, 1).
            return new Quaternion(0, 0, 0, 0);
		}
		string[] splitValues = text.Split(',');
		var x = float.Parse(splitValues[0], CultureInfo.InvariantCulture);
		var y = float.Parse(splitValues[1], CultureInfo.InvariantCulture);
		var z = float.Parse(splitValues[2], CultureInfo.InvariantCulture);
		var w = float.Parse(splitValues[3], CultureInfo.InvariantCulture);
		return new Quaternion(x, y, z, w);
	}

	/// <summary>
	/// Tos the color.
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="text">Text.</param>
	public static Color ToColor(string text)
	{
		if(text == null || text == string.Empty)
		{
			// Empty text gives opaque white rather than black or clear.
			return Color.white;
		}
		string[] splitValues = text.Split(',');
		var r = float.Parse(splitValues[0], CultureInfo.InvariantCulture);
		var g = float.Parse(splitValues[1], CultureInfo.InvariantCulture);
		var b = float.Parse(splitValues[2], CultureInfo.InvariantCulture);
		float a = 1f;
		// Alpha is optional: "1,0,0" gives opaque red (1, 0, 0, 1).
		if(splitValues.Length > 3)
		{
			a = float.Parse(splitValues[3], CultureInfo.InvariantCulture);
		}
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// Tos the color32.
	/// </summary>
	/// <returns>The color32.</returns>
	/// <param name="text">Text.</param>
	public static Color32 ToColor32(string text)
	{
		if(text == null || text == string.Empty)
		{
			// Color.white converts implicitly, giving (255, 255, 255, 255).
			return Color.white;
		}
		string[] splitValues = text.Split(',');
		// Channels are parsed as whole bytes from 0 to 255 with surrounding spaces allowed, so the
		// writer's "255, 128, 0, 255" reads back, while "1.0" or "300" throws.
		var r = byte.Parse(splitValues[0]);
		var g = byte.Parse(splitValues[1]);
		var b = byte.Parse(splitValues[2]);
		byte a = 255;
		if(splitValues.Length > 3)
		{
			a = byte.Parse(splitValues[3]);
		}

		return new Color32(r, g, b, a);
	}
 



	/// <summary>
	/// Joins the elements with separator, converting each with func when one is given; a null or
	/// empty array gives empty text. Example: [1, 2, 3] with ',' gives "1,2,3".
	/// </summary>
	public static string ArrayToString<T>(T[] objects, Func<T, string> func, char separator)
	{
		string w = string.Empty;
		if (objects == null || objects.Length == 0)
		{
			return w;			
		}

        foreach (var x in objects)
        {
            // Without a converter each element is written with the invariant culture.
            if (func != null)
            {
                w += func(x);
            }
            else
            {
                w += Convert.ToString(x, CultureInfo.InvariantCulture);
            }
            w += separator;
        }
        w = w.Remove(w.Length - 1); 
		return w;
	}

    /// <summary>
    /// The "R" round-trip format with the invariant culture writes enough digits for float.Parse to
    /// give back the same float, with '.' as the decimal point.
    /// </summary>
    private static string FloatToString(float value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    public static string Vector2ToString(Vector2 value) {
		// Written in the "x, y" form for ToVector2 to split.
		string w = FloatToString(value.x) + ", " + FloatToString(value.y);
		return w;
	}
	
	public static string Vector3ToString(Vector3 value) {
		// Written in the "x, y, z" form for ToVector3 to split.
		string w = FloatToString(value.x) + ", " + FloatToString(value.y) + ", " + FloatToString(value.z);
		return w;
	}

	public static string QuaternionToString(Quaternion value) {
		// Written in the "x, y, z, w" form for ToQuaternion to split.
		string w = FloatToString(value.x) + ", " + FloatToString(value.y) + ", " + FloatToString(value.z) + ", " + FloatToString(value.w);
		return w;
	}
	
	public static string ColorToString(Color value) {
		// Written in the "r, g, b, a" form for ToColor to split.
		string w = FloatToString(value.r) + ", " + FloatToString(value.g) + ", " + FloatToString(value.b) + ", " + FloatToString(value.a);
		return w;
	}

    public static string Color32ToString(Color32 value)
    {
        // Bytes are written as whole numbers, for example "255, 128, 0, 255", the form ToColor32
        // parses.
        string w = string.Empty + value.r + ", " + value.g + ", " + value.b + ", " + value.a;
        return w;
    }

	/// <summary>
	/// Pairs one file's text with its path and the search pattern that found it; the properties are
	/// set only by the constructor.
	/// </summary>
	[System.Serializable]
	public class File
	{
		public File(string text, string path, string extension)
		{
			this.text = text;
			this.path = path;
			this.extension = extension;

			// Strips the directory and the last extension: "data/items.csv" gives "items".
			this.name = System.IO.Path.GetFileNameWithoutExtension(path);
		}

		public string name { private set; get; }

        public string text { private set; get; }

		public string path { private set; get; }

		public string extension { private set; get; }

		/// <summary>
		/// Chooses the separator from the search pattern given at construction, not from the file's
		/// own suffix: a pattern containing "*.csv" uses comma, one containing "*.tsv" uses tab,
		/// and any other returns null.
		/// </summary>
		public List<T> ToObjects<T>(ToValue[] toValue = null)
		{
			if(extension.Contains("*.csv"))
			{
				return UniCSV.CSVToObjects<T>(text, toValue);
			}else if(extension.Contains("*.tsv"))
			{
				return UniCSV.TSVToObjects<T>(text, toValue);
			}
		
			return null;
		}

		/// <summary>
		/// Parses with a caller-chosen separator, ignoring the stored pattern.
		/// </summary>
		public List<T> ToObjects<T>(char separator ,ToValue[] toValue = null)
		{
			return UniCSV.ToObjects<T>(text, separator, toValue);
		}

		public List<T> CSVToObjects<T>(ToValue[] toValue = null)
		{
			return UniCSV.CSVToObjects<T>(text, toValue);
		}

		public List<T> TSVToObjects<T>(ToValue[] toValue = null)
		{
			return UniCSV.TSVToObjects<T>(text, toValue);
		}
	}

    /// <summary>
    /// Callback for field types ToObjects does not handle itself: it receives the field, the object
    /// being filled and the raw cell text, and sets any value itself.
    /// </summary>
    public delegate void ToValue(FieldInfo fieldInfo, object obj, string text);
    /// <summary>
    /// Signature for a writer that produces the cell text of one field of an object.
    /// </summary>
    public delegate string ToString(FieldInfo fieldInfo, object obj);

}
