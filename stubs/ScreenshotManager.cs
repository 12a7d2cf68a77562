// Stand-in for the gallery plug-in: writes an image at exactly the path given and hands recorded videos to the gallery.
using System;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
    public static void SaveImage(Texture2D texture, string path, string album, string type)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, texture.EncodeToJPG());
        Console.WriteLine("Gallery " + album + " " + path);
    }

    public static void Save2(string path) => Console.WriteLine("Gallery " + path);
}
