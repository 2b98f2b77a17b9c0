/*
 * Writes text files under Application.dataPath, by default in Resources/FileData, and names each
 * file after a key with a .txt extension. The save methods create the file when it is absent and
 * otherwise truncate and rewrite it. GetFilePath makes sure an empty file exists and returns its
 * path. EditorFile appends to a given path and can clear it first.
 */
using System.IO;
using UnityEngine;

public class ExcelTool
{
    static string CREAT_PATH = "/Resources/FileData";
    public static void SaveAsLocalFile(string key, string text)
    {
        // Example: key "level" gives dataPath + "/Resources/FileData\level.txt", which mixes
        // forward slashes with a backslash separator.
        string dir = string.Format("{0}\\{1}.txt", Application.dataPath + CREAT_PATH, key);
        if (!File.Exists(dir))
        {
            StreamWriter sw = File.CreateText(dir);
            sw.Write(text);
            sw.Close();
        }
        else
        {
            // Clearing and then appending leaves exactly the new text, the same result as the
            // create branch.
            File.WriteAllText(dir, string.Empty);
            File.AppendAllText(dir, text);
        }
    }

    public static void SaveAsLocalFile( string key, string text,string fileName)
    {
        string dir = string.Format("{0}\\{1}.txt", Application.dataPath + "/Resources/FileData/" + fileName, key);
        if (!File.Exists(dir))
        {
            StreamWriter sw = File.CreateText(dir);
            sw.Write(text);
            sw.Close();
        }
        else
        {
            File.WriteAllText(dir, string.Empty);
            File.AppendAllText(dir, text);
        }
    }
  
    public static string GetFilePath(string path, string fileName)
    {
        string dir = string.Format("{0}\\{1}.txt", Application.dataPath + path, fileName);
        if (!File.Exists(dir))
        {
            File.CreateText(dir).Close();
            File.WriteAllText(dir, string.Empty);
        }
        return dir;       
    }

    public static void EditorFile(string path, string text, bool isCleanFile = false)
    {
        if (isCleanFile)
        {
            File.WriteAllText(path, string.Empty);
        }
        File.AppendAllText(path, text);
    }

   
}
