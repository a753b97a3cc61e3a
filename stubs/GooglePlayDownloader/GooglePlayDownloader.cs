// Stand-in for the GooglePlayDownloader plug-in (the store's expansion-file downloader): the expansion files are in "obb" in the data folder, the main one "main.obb"; fetching it creates it.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    private const string LOG_PREFIX = "[GooglePlayDownloader]";
    private const string MAIN_OBB = "main.obb";

    /// <summary>The folder of the expansion files.</summary>
    public static string GetExpansionFilePath()
    {
        return Path.Combine(Application.persistentDataPath, "obb");
    }

    /// <summary>The main expansion file in that folder, or null while it is not there.</summary>
    public static string GetMainOBBPath(string p_expansionFilePath)
    {
        string path = Path.Combine(p_expansionFilePath, MAIN_OBB);
        return File.Exists(path) ? path : null;
    }

    /// <summary>Fetches the main expansion file: here it is created in its folder.</summary>
    public static void FetchOBB()
    {
        string path = Path.Combine(GetExpansionFilePath(), MAIN_OBB);
        Directory.CreateDirectory(GetExpansionFilePath());
        File.WriteAllBytes(path, Array.Empty<byte>());
        Debug.Log(LOG_PREFIX + " Fetched the main expansion file: " + path);
    }
}
