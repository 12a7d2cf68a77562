/*
 * Checks which showroom photo folders count as complete and which get deleted. Each test builds a
 * funcion or clearPreviousShowrooms component through Build, then reads the files under
 * App.Data/showroom.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DownloadRulesTests : AppTests
{
    /// <summary>
    /// Clears the engine and creates T in build mode, so setup can set fields before EndBuild. The
    /// one Frame afterwards is what lets clearPreviousShowrooms do its deleting before the asserts
    /// run.
    /// </summary>
    static T Build<T>(Action<T> setup = null) where T : MonoBehaviour, new()
    {
        Engine.Clear();
        Engine.building = true;
        var script = new GameObject(typeof(T).Name).AddComponent<T>();
        setup?.Invoke(script);
        Engine.EndBuild();
        Engine.Frame();
        return script;
    }

    [Fact]
    public void EachShowroomPassesOnlyWithItsExactPhotoCount()
    {
        App.Start();
        var f = Build<funcion>();
        // These pairs are the expected counts for showrooms 1 to 5: 12, 11, 13, 11, 12. The same
        // list is given to skyboxNumber in the last test.
        foreach (var (room, count) in new[] { (1, 12), (2, 11), (3, 13), (4, 11), (5, 12) })
        {
            App.Photos(room, count);
            Assert.True(f.comprobarFotosDescargadas(room), "showroom " + room);
            File.Delete(Path.Combine(App.Data, "showroom", room.ToString(), (count - 1).ToString()));
            Assert.False(f.comprobarFotosDescargadas(room), "showroom " + room + " short");
            // Showroom 3 has the top count of 13, so only the other showrooms also get an
            // over-full check with count + 1 photos.
            if (count < 13)
            {
                App.Photos(room, count + 1);
                Assert.False(f.comprobarFotosDescargadas(room), "showroom " + room + " over");
            }
        }
    }

    [Fact]
    public void CheckDownloadFilesDeletesIncompleteShowroomsAndKeepsCompleteOnes()
    {
        App.Start();
        App.Photos(2, 11);
        App.Photos(3, 5);
        App.Photos(5, 12);
        App.Photos(4, 12);
        Build<funcion>().checkDownloadFiles();
        // Complete folders stay, and showroom 3 is emptied at 5 of its 13. Showroom 4 holds 12
        // where 11 are expected and must keep exactly one file.
        Assert.Equal(11, App.Files(2));
        Assert.Equal(0, App.Files(3));
        Assert.Equal(12, App.Files(5));
        Assert.Equal(1, App.Files(4));
    }

    [Fact]
    public void ClearPreviousShowroomsDeletesPhotosFromBeforeItsDate()
    {
        App.Start();
        App.Photos(1, 3);
        App.Photos(3, 2);
        foreach (var old in new[] { "1/0", "3/1" }) App.Backdate(Path.Combine(App.Data, "showroom", old));
        Build<clearPreviousShowrooms>(c => c.skyboxNumber = new[] { 12, 11, 13, 11, 12 });
        Assert.False(File.Exists(Path.Combine(App.Data, "showroom", "1", "0")));
        Assert.False(File.Exists(Path.Combine(App.Data, "showroom", "3", "1")));
        Assert.Equal(2, App.Files(1));
        Assert.Equal(1, App.Files(3));
    }
}
