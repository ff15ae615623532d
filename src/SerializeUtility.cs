/*
 * Saves objects as indented JSON files through Unity's JsonUtility, reads them back, deep-copies
 * object graphs by reflection and copies streams. SerializeToFile builds the JSON with Serialize,
 * and DeserializeFormFile reads the whole file and passes the text to Deserialize, so both sides
 * follow JsonUtility's rules for which fields are written. DeepCopy works independently of the
 * JSON path, walking public members and collection items recursively.
 */
using System.IO;
using System.Reflection;
using UnityEngine;


// 序列化和反序列化工具
public class SerializeUtility
{
    // 序列化到文件
    public static void SerializeToFile(string pathName, object data)
    {
        // 先确保文件夹存在
        var folder = pathName.Remove(pathName.LastIndexOf('/'));
        // The folder is everything before the last '/', so "Data/Save/a.json" gives "Data/Save"; a
        // path without '/' makes Remove throw.
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
        string jsonStr = Serialize(data);

        FileStream fs = null;
        StreamWriter sw = null;
        try
        {
            // FileMode.Create replaces any existing file, so old content longer than the new JSON
            // is not left behind.
            fs = new FileStream(pathName, FileMode.Create);
            sw = new StreamWriter(fs);
            sw.Write(jsonStr);
        }
        catch
        {
            throw;
        }
        finally
        {
            // The writer is closed before the stream so its buffered text is flushed into the file
            // first.
            if (sw != null)
            {
                sw.Close();
            }

            if (fs != null)
            {
                fs.Close();
            }
        }
    }

    public static T DeserializeFormFile<T>(string pathName)
        where T : class
    {
        // A missing file is logged and reported as null rather than an exception.
        if (!File.Exists(pathName))
        {
            Debug.LogError(string.Format("波奇里脊牛肉食用日记。反序列化失败，找不到文件{0}", pathName));
            return null;
        }

        FileStream fs = File.OpenRead(pathName);
        if (fs != null)
        {
            var sr = new StreamReader(fs);
            if (sr != null)
            {
                var json = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                fs.Close();
                fs.Dispose();

                return Deserialize<T>(json);
            }

            fs.Close();
            fs.Dispose();
        }

        return null;
    }

    // 序列化成字符串
    public static string Serialize(object obj)
    {
        // The true argument produces indented, human-readable JSON.
        return JsonUtility.ToJson(obj, true);
    }

    public static T Deserialize<T>(string jsonStr)
        where T : class
    {
        return JsonUtility.FromJson<T>(jsonStr);
    }

    public static T DeepCopy<T>(object obj)
    {
        // Throws InvalidCastException if the copy is not a T.
        return (T)DeepCopy(obj);
    }

    /// <summary>
    /// Value types come back as the boxed value; reference types need a parameterless constructor
    /// for Activator. Only public fields, properties with a public setter and the items of a list
    /// or dictionary are copied.
    /// </summary>
    public static object DeepCopy(object obj)
    {
        if (obj == null)
            return null;

        var type = obj.GetType();

        object returnValue = null;

        if (type.IsValueType == true)
        {
            // The boxed value is returned unchanged; fields inside a struct are not copied one by
            // one.
            returnValue = obj;
        }
        else
        {
            returnValue = System.Activator.CreateInstance(type);
            // GetMembers returns public members only, static ones included, so private state of
            // the source is not carried over.
            var Members = obj.GetType().GetMembers();
            foreach (MemberInfo member in Members)
            {
                if (member.MemberType == MemberTypes.Field)
                {
                    FieldInfo field = (FieldInfo)member;
                    object objValue = field.GetValue(obj);
                    // Strings and arrays implement ICloneable; an array's Clone is shallow, so its
                    // elements are shared with the source.
                    if (objValue is System.ICloneable)
                    {
                        field.SetValue(returnValue, ((System.ICloneable)objValue).Clone());
                        continue;
                    }

                    field.SetValue(returnValue, DeepCopy(objValue));
                }
                else if (member.MemberType == MemberTypes.Property)
                {
                    PropertyInfo pi = (PropertyInfo)member;
                    MethodInfo mi = pi.GetSetMethod(false);
                    // An indexer cannot be read without an index; a list's or dictionary's items
                    // are copied below.
                    if (mi != null && pi.GetIndexParameters().Length == 0)
                    {
                        object objValue = pi.GetValue(obj, null);
                        if (objValue is System.ICloneable)
                        {
                            pi.SetValue(returnValue, ((System.ICloneable)objValue).Clone(), null);
                            continue;
                        }
                        pi.SetValue(returnValue, DeepCopy(objValue), null);
                    }
                }
            }

            // Items are added after the member pass, so a list or dictionary whose constructor
            // leaves it empty ends up with a copy of each item, e.g. a list [a, b] becomes a new
            // list holding copies of a and b.
            if (obj is System.Collections.IList)
            {
                foreach (object item in (System.Collections.IList)obj)
                    ((System.Collections.IList)returnValue).Add(item is System.ICloneable ? ((System.ICloneable)item).Clone() : DeepCopy(item));
            }
            else if (obj is System.Collections.IDictionary)
            {
                foreach (System.Collections.DictionaryEntry entry in (System.Collections.IDictionary)obj)
                    ((System.Collections.IDictionary)returnValue).Add(entry.Key, entry.Value is System.ICloneable ? ((System.ICloneable)entry.Value).Clone() : DeepCopy(entry.Value));
            }
        }
        return returnValue;
    }

    public static void CopyStream(System.IO.Stream input, System.IO.Stream output)
    {
        byte[] buffer = new byte[32];
        int read;

        // Copies in 32-byte chunks until Read returns 0; neither stream's position is reset first
        // or after.
        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }
        output.Flush();
    }
}
