/*
 * Covers downloading, deleting and viewing showroom photos against the player's download server.
 * Other runs stop that server, replace it with a listener that never answers, or with one that
 * trickles out a single file. Photos land in a folder per showroom number under App.Data/showroom.
 * The tests check the result texts, the files left on disk and the skybox, whose name tells which
 * photo is in view.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoTests : AppTests
{
    /// <summary>
    /// Null when no skybox is set, instead of throwing.
    /// </summary>
    static string Skybox => RenderSettings.skybox?.name;

    // Runs the body with the download server gone, or answering nothing when stalled.
    static void WithoutServer(Action body, bool stalled = false)
    {
        Player.Server.Stop();
        // Takes over the server's port. If the listener is never started, connections are refused;
        // once started, they are accepted but nothing is ever read or sent.
        var silent = new TcpListener(IPAddress.Loopback, new Uri(Player.Server.Url).Port);
        if (stalled) silent.Start();
        // The finally restarts the real server even when an assert inside the body fails, so later
        // tests still have it.
        try { body(); }
        finally { silent.Stop(); Player.Server.Start(); }
    }

    // Runs the body with a server that sends the first file's four bytes one by one, 2.2 s apart, and answers nothing more.
    static void WithSlowServer(Action body)
    {
        Player.Server.Stop();
        var slow = new TcpListener(IPAddress.Loopback, new Uri(Player.Server.Url).Port);
        slow.Start();
        new Thread(() =>
        {
            try
            {
                using (var client = slow.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    // Reads request lines until the blank line that ends the headers, or until
                    // null if the client closes.
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var head = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Length: 4\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    for (int k = 0; k < 4; k++)
                    {
                        // The four bytes go out at 0.5, 2.7, 4.9 and 7.1 s after the headers, each
                        // gap 2.2 s.
                        Thread.Sleep(k == 0 ? 500 : 2200);
                        stream.WriteByte((byte)'x');
                    }
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        try { body(); }
        finally { slow.Stop(); Player.Server.Start(); }
    }

    [Fact]
    public void DownloadShowsProgressAndKeepsThePhotos()
    {
        App.Promotion("Basa");
        App.Run("send MainController descargar", "wait 2.5");
        Assert.True(App.Shown("panelDescargando") && App.Shown("Cancelar"));
        // After 2.5 s, 2 or 3 of Basa's 12 photos are done, while the MB line is expected to still
        // read 0.00 of 21.20.
        Assert.Matches("^[23]/12$", App.Text("textoCargando"));
        Assert.Matches(@"^0\.00MB / 21\.20MB$", App.Text("textoMB"));
        App.Run("wait 10.5");
        Assert.Equal("DESCARGA COMPLETADA", App.Text("textoFinalizar"));
        Assert.Equal(12, App.Files(1));
        // Each served photo's text names its showroom and index, which shows that file 7 came from
        // showroom 1.
        Assert.Equal("showroom1_7\n", File.ReadAllText(Path.Combine(App.Data, "showroom", "1", "7")));
        // The result text lasts about 2 s, after which Borrar takes Descargar's place.
        App.Run("wait 2.2");
        Assert.True(App.Shown("Borrar") && App.Shown("pantallas1"));
        Assert.False(App.Shown("Descargar") || App.Shown("panelDescargando"));
    }

    [Fact]
    public void CancellingMidwayDeletesWhatWasFetched()
    {
        App.Promotion("Lagos");
        // Cancelling after 2.5 s must remove the photos already fetched, leaving showroom 4 empty.
        App.Run("send MainController descargar", "wait 2.5", "send MainController cancelarDescarga", "wait 1.2");
        Assert.Equal("DESCARGA CANCELADA", App.Text("textoFinalizar"));
        Assert.Equal(0, App.Files(4));
        App.Run("wait 2.2");
        Assert.True(App.Shown("Descargar"));
        Assert.False(App.Shown("Borrar"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ALostOrStalledConnectionEndsTheDownload(bool stalled)
    {
        App.Promotion("Unique");
        WithoutServer(() =>
        {
            // Whether the connection is refused or accepted and left silent, the download must
            // give up within 5.5 s and leave no files.
            App.Run("send MainController descargar", "wait 5.5");
            Assert.Equal("COMPRUEBA LA CONEXIÓN", App.Text("textoFinalizar"));
        }, stalled);
        Assert.Equal(0, App.Files(2));
        App.Run("wait 2");
        Assert.True(App.Shown("Descargar"));
    }

    [Fact]
    public void ASlowDownloadWithShortStallsGoesOn()
    {
        App.Promotion("Lagos");
        WithSlowServer(() =>
        {
            // 8.6 s outlasts the 7.1 s trickle: the one file is written and the panel stays up. So
            // 2.2 s gaps must not count as a lost connection, although a fully silent server does
            // within 5.5 s.
            App.Run("send MainController descargar", "wait 8.6");
            Assert.Equal(1, App.Files(4));
            Assert.True(App.Shown("panelDescargando"));
        });
    }

    [Fact]
    public void PhotosAlreadyOnDiskAreNotFetchedAgain()
    {
        App.Promotion("Scenia");
        App.Photos(3, 13);
        // Overwrites photo 4 with known text. The download then finishes with no server and leaves
        // that file untouched, so files already present are skipped.
        File.WriteAllText(Path.Combine(App.Data, "showroom", "3", "4"), "kept");
        WithoutServer(() => App.Run("send MainController descargar", "wait 0.5"));
        Assert.Equal("DESCARGA COMPLETADA", App.Text("textoFinalizar"));
        Assert.Equal("kept", File.ReadAllText(Path.Combine(App.Data, "showroom", "3", "4")));
    }

    [Fact]
    public void DeletingAsksFirst()
    {
        App.Showrooms();
        App.Photos(1, 12);
        App.Run("send Photo selectShowRoom Basa", "send MainController borrar");
        Assert.True(App.Shown("PanelConfirmacion"));
        App.Run("send MainController borrarCancelado");
        Assert.Equal(12, App.Files(1));
        App.Run("send Photo selectShowRoom Basa", "send MainController borrar", "send MainController borrarConfirmado");
        Assert.Equal(0, App.Files(1));
        Assert.Equal("FOTOS ELIMINADAS", App.Text("textoFinalizar"));
        Assert.True(App.Shown("textoFinalizar") && App.Shown("pantallas0"));
        Assert.Equal(InterfaceController.state.Inicial, InterfaceController.currentState);
        App.Run("wait 2.2");
        // Checks the buttons' own active flags rather than whether they are on screen.
        Assert.True(App.Obj("Descargar").activeSelf);
        Assert.False(App.Obj("Borrar").activeSelf || App.Shown("PanelConfirmacion"));
    }

    [Fact]
    public void ViewingPagesThroughDownloadedAndStreamedPhotos()
    {
        App.Showrooms();
        App.Photos(1, 12);
        App.Run("send Photo selectShowRoom Basa", "send MainController play", "wait 1");
        Assert.Equal(InterfaceController.state.verFotos, InterfaceController.currentState);
        // Skybox names are showroom number, underscore, index, as in showroom1_0. On the first
        // photo only the right arrow is offered.
        Assert.Equal("showroom1_0", Skybox);
        Assert.True(App.Shown("canvasHorizontal") && App.Shown("FlechaDerecha2"));
        Assert.False(App.Shown("FlechaIzquierda2") || App.Shown("MainCanvas"));
        App.Run("send MainController siguienteFoto", "wait 0.3");
        Assert.Equal("showroom1_1", Skybox);
        Assert.True(App.Shown("FlechaIzquierda2"));
        // Two steps back from index 1 wrap to 11, and one step forward from 11 wraps to 0.
        App.Run("send MainController anteriorFoto", "wait 0.3", "send MainController anteriorFoto", "wait 0.3");
        Assert.Equal("showroom1_11", Skybox);
        App.Run("send MainController siguienteFoto", "wait 0.3");
        Assert.Equal("showroom1_0", Skybox);

        App.Run("send MainController exitPhotos", "send MainController atras", "send Photo selectShowRoom Infinity", "send MainController play", "wait 2");
        Assert.Equal("showroom5_0", Skybox);
        // Infinity's photos are streamed for viewing and never written to disk.
        Assert.Equal(0, App.Files(5));
        // Back from the third photo to the last while it still streams: the third's wait for its next photo has stopped.
        App.Run("wait 0.5", "send MainController siguienteFoto", "wait 0.2", "send MainController siguienteFoto",
            "send MainController anteriorFoto", "send MainController anteriorFoto", "send MainController anteriorFoto", "wait 2");
        // The view ends on the last photo, still loading, with only the left arrow offered.
        Assert.True(App.Shown("Gif2") && App.Shown("FlechaIzquierda2"));
        Assert.False(App.Shown("FlechaDerecha2"));
    }

    [Fact]
    public void StreamingWithoutServerWarnsUntilDismissed()
    {
        App.Promotion("Infinity");
        WithoutServer(() =>
        {
            App.Run("send MainController play", "wait 10.5");
            // After 10.5 s without a server, the horizontal warning shows while the loading Gif2
            // stays up. desconectar then hides all three warnings.
            Assert.True(App.Shown("WarningH"));
            Assert.True(App.Shown("Gif2"));
            App.Run("send desconectarWarning desconectar");
            Assert.False(App.Shown("WarningH") || App.Obj("WarningV").activeSelf || App.Obj("WarningC").activeSelf);
        });
    }

    [Fact]
    public void CardboardEndsOnTheRedPlaneAndGoesBack()
    {
        App.Showrooms();
        App.Photos(2, 11);
        App.Run("send Photo selectShowRoom Unique", "send MainController play", "wait 1", "send MainController changeToCardboard");
        Assert.True(GvrViewer.Instance.VRModeEnabled);
        Assert.True(App.Shown("canvasCardBoard"));
        Assert.False(App.Shown("canvasHorizontal"));
        // Unique has 11 photos, so 11 steps run past the last one onto the red plane, with the
        // left camera switched to a solid colour.
        for (int i = 0; i < 11; i++) App.Run("send MainController siguienteFotoCardboard", "wait 0.2");
        Assert.True(App.Shown("PlanoRojoCardboard"));
        Assert.Equal(CameraClearFlags.SolidColor, App.Obj("camaraLeft").GetComponent<Camera>().clearFlags);
        // The first Escape leaves cardboard for the horizontal viewer and sets sleepTimeout to
        // NeverSleep; the second returns to the promotion screen.
        App.Run("key Escape");
        Assert.False(GvrViewer.Instance.VRModeEnabled || App.Shown("PlanoRojoCardboard") || App.Shown("canvasCardBoard"));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.True(App.Shown("canvasHorizontal"));
        App.Run("key Escape");
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
        Assert.True(App.Shown("pantallas1"));
        Assert.False(App.Shown("showroom2"));
        // exitPhotos straight from cardboard must also turn VR mode off.
        App.Run("send MainController play", "wait 1", "send MainController changeToCardboard", "send MainController exitPhotos");
        Assert.False(GvrViewer.Instance.VRModeEnabled);
    }
}
