// Drives the player's own scenes as a person would, with the content server on a loopback port.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class App
{
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "showroom-tests");

    static App()
    {
        Player.Server = ContentServer.StartForApp();
    }

    // Starts the app afresh on an empty data folder.
    public static void Start(int width = 1080, int height = 1920)
    {
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
        Player.Start(width, height, Data);
    }

    public static void Showrooms(int width = 1080, int height = 1920)
    {
        Start(width, height);
        Run("send controllerMainMenu changeToShowRoomScene", "send loadScene loadMainScene", "wait 0.6");
    }

    public static void Promotion(string name, int width = 1080, int height = 1920)
    {
        Showrooms(width, height);
        Run("send Photo selectShowRoom " + name);
    }

    // Runs the commands and returns what they printed.
    public static string Run(params string[] commands)
    {
        var before = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { foreach (var c in commands) Player.Run(c); }
        finally { Console.SetOut(before); }
        return output.ToString();
    }

    // The object of that name, the shown one where two modules hold one each.
    public static GameObject Obj(string name) => GameObject.All.Where(g => g.name == name).OrderBy(g => !g.activeInHierarchy).First();
    public static bool Shown(string name) => Obj(name).activeInHierarchy;
    public static string Text(string name) => Obj(name).GetComponent<UnityEngine.UI.Text>().text;

    // Dates a photo from before the app's cut-off day.
    public static void Backdate(string path)
    {
        File.SetCreationTime(path, new DateTime(2016, 5, 1));
        File.SetLastWriteTime(path, new DateTime(2016, 5, 1));
    }
    public static T Get<T>() where T : class => GameObject.All.Select(g => g.GetComponent<T>()).First(c => c != null);

    // Writes photos 0..count-1 of a showroom as the download would.
    public static void Photos(int showroom, int count, string root = null)
    {
        string dir = Path.Combine(root ?? Data, "showroom", showroom.ToString());
        Directory.CreateDirectory(dir);
        for (int i = 0; i < count; i++) File.WriteAllText(Path.Combine(dir, i.ToString()), "showroom" + showroom + "_" + i);
    }

    public static int Files(int showroom) => Enumerable.Range(0, 13).Count(i => File.Exists(Path.Combine(Data, "showroom", showroom.ToString(), i.ToString())));
}

// Each test leaves no data folder behind.
public abstract class AppTests : IDisposable
{
    public void Dispose()
    {
        if (Directory.Exists(App.Data)) Directory.Delete(App.Data, true);
    }
}
