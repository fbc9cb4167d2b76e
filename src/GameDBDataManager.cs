/*
 * Locates the game's database file under Application.persistentDataPath and reads, checks or
 * replaces it as raw bytes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using SimpleSQL;

public class GameDBDataManager : Singleton<GameDBDataManager>
{
    private string FileName = "MyDataBase.bytes";
    private bool IsTransaction { get; set; }

    private string FilePath
    {
        get
        {
            // The path is rebuilt on each access as persistentDataPath/MyDataBase.bytes.
            return string.Format("{0}/{1}", Application.persistentDataPath, FileName);
        }
    }

    public void SaveCloud(bool force = false)
    {
    }

    public bool DBFileExists()
    {
        return File.Exists(FilePath);
    }

    byte[] DBDataToByteArray()
    {
        return File.ReadAllBytes(FilePath);
    }

    public void ByteArrayToDBData(byte[] datas)
    {
        // Replaces the whole file with the given bytes, creating it if absent.
        File.WriteAllBytes(FilePath, datas);
    }
}
