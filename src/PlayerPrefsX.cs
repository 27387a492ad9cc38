/*
 * Stores arrays and vectors in PlayerPrefs by turning each into one delimited string per key and
 * splitting it back on read. Bool, int and float arrays use '|' as the delimiter. String arrays
 * use a caller-given char, or a newline by default. Vectors go through the float-array methods.
 * Setters return false for empty input or when PlayerPrefs throws. Getters return an empty array
 * when the key is absent, or a caller-sized default array in the overloads that take a default.
 */
using System;
using System.Text;

using UnityEngine;

public static class PlayerPrefsX
{
    #region Vector3
    public static bool SetVector3(string key, Vector3 vector)
    {
        return SetFloatArray(key, new float[]{vector.x, vector.y, vector.z});
    }

    public static Vector3 GetVector3(string key)
    {
        float[] floatArray = GetFloatArray(key);
        // Covers both a missing key, where GetFloatArray returns an empty array, and a stored
        // array of fewer than three values.
        if (floatArray.Length < 3)
        {
            return Vector3.zero;
        }

        return new Vector3(floatArray[0], floatArray[1], floatArray[2]);
    }
    #endregion

    #region Vector2
    /// <summary>
    /// Takes a Vector3 but writes only x and y, so z is dropped.
    /// </summary>
    public static bool SetVector2(string key, Vector3 vector)
    {
        return SetFloatArray(key, new float[]{vector.x, vector.y});
    }

    public static Vector3 GetVector2(string key, Vector3 defaultVec)
    {
        float[] floatArray = GetFloatArray(key);
        if (floatArray.Length < 2)
            return defaultVec;
        // The z of the returned vector is always 1, not the z that was passed to SetVector2.
        return new Vector3(floatArray[0], floatArray[1], 1f);
    }
    #endregion

    #region bool
    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array is refused with false and nothing is written.
        if (boolArray.Length == 0)
        {
            return false;
        }

        StringBuilder stringValue = new StringBuilder();
        for (int i = 0; i < boolArray.Length - 1; i++)
        {
            // Append(bool) writes "True" or "False", so {true, false} is stored as "True|False",
            // which Convert.ToBoolean reads back.
            stringValue.Append(boolArray[i]).Append("|");
        }

        stringValue.Append(boolArray[boolArray.Length - 1]);

        // Any exception from PlayerPrefs is turned into a false result instead of propagating.
        try
        {
            PlayerPrefs.SetString(key, stringValue.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
    
    public static bool[] GetBoolArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string allTBoolValue = PlayerPrefs.GetString(key);
            // "|"[0] is the char '|', which picks the char overload of Split. A stored piece that
            // is not a bool text makes Convert.ToBoolean throw.
            string[] boolStringArray = allTBoolValue.Split("|"[0]);
            bool[] boolArray = new bool[boolStringArray.Length];
            for (int i = 0; i < boolStringArray.Length; i++)
            {
                boolArray[i] = Convert.ToBoolean(boolStringArray[i]);
            }

            return boolArray;
        }

        return new bool[0];
    }

    /// <summary>
    /// The defaults apply only when the key is absent; a stored array is returned whatever its
    /// length. Example: a missing key with (false, 3) gives {false, false, false}.
    /// </summary>
    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetBoolArray(key);
        }

        bool[] boolArray = new bool[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            boolArray[i] = defaultValue;
        }

        return boolArray;
    }
    #endregion

    #region int
    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            return false;
        }

        StringBuilder stringValue = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; i++)
        {
            // Example: SetIntArray("k", 3, 1, 4) stores "3|1|4", and GetIntArray("k") splits it
            // back into {3, 1, 4}.
            stringValue.Append(intArray[i]).Append("|");
        }

        stringValue.Append(intArray[intArray.Length - 1]);

        try
        {
            PlayerPrefs.SetString(key, stringValue.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
    
    public static int[] GetIntArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string allIntValue = PlayerPrefs.GetString(key);
            string[] intStringArray = allIntValue.Split("|"[0]);
            int[] intArray = new int[intStringArray.Length];
            for (int i = 0; i < intStringArray.Length; i++)
            {
                // Convert.ToInt32 throws on text that is not an integer, such as "1.5" written
                // under the same key by SetFloatArray.
                intArray[i] = Convert.ToInt32(intStringArray[i]);
            }

            return intArray;
        }

        return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }

        int[] intArray = new int[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            intArray[i] = defaultValue;
        }

        return intArray;
    }
    #endregion

    #region float
    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            return false;
        }

        StringBuilder stringValue = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; i++)
        {
            // Each float is written in its default string form, which Convert.ToSingle in
            // GetFloatArray parses back.
            stringValue.Append(floatArray[i]).Append("|");
        }

        stringValue.Append(floatArray[floatArray.Length - 1]);
        
        try
        {
            PlayerPrefs.SetString(key, stringValue.ToString());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string allTFloatValue = PlayerPrefs.GetString(key);
            string[] floatStringArray = allTFloatValue.Split("|"[0]);
            
            float[] floatArray = new float[floatStringArray.Length];
            for (int i = 0; i < floatStringArray.Length; i++)
            {
                floatArray[i] = Convert.ToSingle(floatStringArray[i]);
            }

            return floatArray;
        }

        return new float[0];
    }
    
    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }

        float[] floatArray = new float[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            floatArray[i] = defaultValue;
        }

        return floatArray;
    }
    #endregion

    #region string
    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            return false;
        }
        
        try
        {
            // An element that contains the separator comes back as extra elements. For example,
            // {"a|b", "c"} joined with '|' reads back as {"a", "b", "c"}.
            PlayerPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Delegates with a newline separator, matching the one-argument GetStringArray and the
        // default-taking overload.
        if (!SetStringArray(key, "\n"[0], stringArray))
        {
            return false;
        }
        return true;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string value = PlayerPrefs.GetString(key);
            // Split keeps empty entries, so a stored "a,,b" split on ',' gives {"a", "", "b"}.
            return value.Split(separator);
        }

        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string value = PlayerPrefs.GetString(key);
            return value.Split("\n"[0]);
        }

        return new string[0];
    }

    /// <summary>
    /// As with the numeric getters, the defaults are used only when the key is missing.
    /// </summary>
    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
        {
            string value = PlayerPrefs.GetString(key);
            return value.Split(separator);
        }

        string[] stringArray = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
        {
            stringArray[i] = defaultValue;
        }

        return stringArray;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, "\n"[0], defaultValue, defaultSize);
    }
    #endregion
}
