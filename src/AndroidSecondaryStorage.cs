/*
 * Stores string values as one file per key under the app's persistent data folder. Values are
 * Base64-encoded on write and decoded on read. SetKey, GetKey and Exists all normalize and
 * validate the key the same way before building the path, so the same key reaches the same file in
 * each of them. Read and write failures are logged rather than thrown, and only an invalid key
 * raises an exception.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Security.Cryptography;
using EduUtils.Common;

/// <summary>
/// https://discussions.unity.com/t/local-storage-for-android-tablet/76939
/// </summary>
public static class AndroidSecondaryStorage
{
    private static string GetStoragePath()
    {
        return Application.persistentDataPath;
    }
    
    public static void SetKey(string name, string value)
    {
        // For example " best score " becomes "best_score"; a null name throws from Trim.
        string normalized = name.Trim().Replace(' ', '_');

        // An empty or whitespace-only name also fails here, because the pattern needs at least one
        // character.
        if (!IsAlphanumeric(normalized))
        {
            throw new System.FormatException("The key name '" + normalized + "' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        // Validation rules out separators and dots, so the key names a file directly inside the
        // storage folder.
        string path = Path.Combine(GetStoragePath(), normalized);
        string base64Content = StringUtils.Base64Encode(value);

        try
        {
            string directory = Path.GetDirectoryName(path);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Overwrites any earlier value for the key. Only IOException is caught, so the caller
            // gets no error when a write fails.
            File.WriteAllText(path, base64Content);
        }
        catch (IOException ex)
        {
            Debug.LogError("Failed to write file " + path + ": " + ex.Message);
        }
    }
    
    public static string GetKey(string name, string defaultValue)
    {
        string normalized = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(normalized))
        {
            throw new System.FormatException("The key name '" + normalized + "' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        string path = Path.Combine(GetStoragePath(), normalized);

        // A missing file, a read error or content that fails to decode all fall back to
        // defaultValue.
        if (File.Exists(path))
        {
            try
            {
                return StringUtils.Base64Decode(File.ReadAllText(path));
            }
            catch (IOException ex)
            {
                Debug.LogError("Failed to read file " + path + ": " + ex.Message);
            }
            catch (System.FormatException ex)
            {
                Debug.LogError("Failed to decode Base64 content from " + path + ": " + ex.Message);
            }
        }

        return defaultValue;
    }

    /// <summary>
    /// Accepts one or more letters, digits, underscores or hyphens.
    /// </summary>
    public static bool IsAlphanumeric(string input)
    {
        string pattern = @"^[a-zA-Z0-9_-]+$";
        return Regex.IsMatch(input, pattern);
    }
    
    public static bool Exists(string name)
    {
        string normalized = name.Trim().Replace(' ', '_');

        if (!IsAlphanumeric(normalized))
        {
            throw new System.FormatException("The key name '" + name + "' contains non-alphanumeric characters. It must only contain A-Z, a-z, 0-9.");
        }

        string path = Path.Combine(GetStoragePath(), normalized);

        // Checks only that the file is there; the content is neither read nor decoded.
        return File.Exists(path);
    }
}
