/*
 * Drives the main menu, the showroom list and single promotions through App.Run script lines such
 * as send, wait, key, drag and tap. It checks which objects are shown,
 * InterfaceController.currentState, MainController.pantallaActual and the OpenURL lines that Run
 * returns. App.Start opens the main menu, App.Showrooms the list and App.Promotion one promotion's
 * screen. The tests rely on these name-to-number pairs: Basa 1, Unique 2, Scenia 3, Lagos 4 and
 * Infinity 5.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuAndPromotionTests : AppTests
{
    [Fact]
    public void MainMenuStartsOnItsCanvasWithTheShowroomSceneWaiting()
    {
        App.Start();
        App.Run("wait 0.2");
        Assert.True(App.Shown("canvasGeneral"));
        Assert.False(App.Shown("ModuloVideoDigital"));
        Assert.False(App.Shown("GIF"));
        // No MainController exists yet; in these tests it only appears after loadMainScene runs.
        Assert.DoesNotContain(GameObject.All, g => g.name == "MainController");
    }

    [Fact]
    public void EnteringTheShowroomsBuildsTheListScreen()
    {
        App.Start();
        App.Run("send controllerMainMenu changeToShowRoomScene");
        Assert.True(App.Shown("GIF"));
        // GIF and Gif are separate objects told apart only by case, and Gif must stay hidden here.
        Assert.False(App.Shown("Gif"));
        Assert.True(App.Get<Animator>().bools["cambio"]);
        // The 0.6 s wait lets the list screen settle, by which point the panel that blocks fast
        // clicks must be gone again.
        App.Run("send loadScene loadMainScene", "wait 0.6");
        Assert.Equal(InterfaceController.state.Inicial, InterfaceController.currentState);
        Assert.True(App.Shown("pantallas0") && App.Shown("Basa"));
        Assert.False(App.Shown("PanelEvitarClicksRapidos"));
    }

    [Fact]
    public void WebLinksOpenTheBrowser()
    {
        App.Start();
        // Sends every public controllerMainMenu method whose name starts with loadWeb. Adding or
        // removing such a method changes the count of six OpenURL lines expected below.
        string menu = App.Run(typeof(controllerMainMenu).GetMethods().Where(m => m.Name.StartsWith("loadWeb")).Select(m => "send controllerMainMenu " + m.Name).ToArray());
        Assert.Equal(6, menu.Split('\n').Count(l => l.StartsWith("OpenURL http")));
        App.Promotion("Alba");
        // loadCurrentUrl follows whichever promotion is open, Alba here.
        string showrooms = App.Run("send MainController loadCurrentUrl", "send MainController loadWebLobe", "send MainController loadWebLinkedin");
        Assert.Contains("OpenURL http://www.promotion3.example/\n", showrooms);
        Assert.Contains("OpenURL http://www.builder.example/\n", showrooms);
        Assert.Contains("OpenURL https://www.linkedin.com/company/example-builder\n", showrooms);
    }

    [Fact]
    public void ShowroomSceneStartCleansDownloadsAndScrollsTheList()
    {
        App.Start();
        App.Photos(3, 4);
        App.Photos(1, 12);
        App.Backdate(Path.Combine(App.Data, "showroom", "1", "5"));
        // Entering the list cleans up. Showroom 3 has 4 of its 13 photos and is emptied. Showroom
        // 1, though complete at 12, loses them all once one photo is backdated.
        App.Run("send controllerMainMenu changeToShowRoomScene", "send loadScene loadMainScene", "wait 0.3");
        Assert.Equal(0, App.Files(3));
        Assert.Equal(0, App.Files(1));
        // With 1920/1080 ≈ 1.7778, the expected anchor is 0.9184 - 3.887877 / 1.7778 ≈ 0.9184 -
        // 2.1869 ≈ -1.2685, to three places.
        Assert.Equal(0.9184f - 3.887877f / (1920f / 1080f), App.Obj("panel").transform.anchorMin.y, 3);

        var list = App.Obj("scrollObject").transform;
        // A 400-pixel upward drag moves the list 400 * 10 / 1920 ≈ 2.083 units. Further drags stop
        // at 2.9 at the top and -3.91 at the bottom.
        App.Run("drag 500 1000 500 1400");
        Assert.Equal(400 * 10f / 1920, list.position.y, 3);
        App.Run("drag 500 1000 500 1900", "drag 500 1000 500 1900");
        Assert.Equal(2.9f, list.position.y, 3);
        App.Run("drag 500 1900 500 0", "drag 500 1900 500 0", "drag 500 1900 500 0", "drag 500 1900 500 0");
        Assert.Equal(-3.91f, list.position.y, 3);

        var content = App.Obj("ScrollPromocion").transform;
        // Forcing a huge offset with upward speed must, within 0.05 s, clamp offsetMax.y to
        // (2.1869 - 0.9484) * 1920 ≈ 2378 and zero the velocity. A negative offset clamps to 0.
        App.Get<ScrollRect>().velocity = new Vector2(0, 50);
        content.offsetMax = new Vector2(0, 99999);
        App.Run("wait 0.05");
        Assert.Equal((3.887877f / (1920f / 1080f) - 0.9484f) * 1920, content.offsetMax.y, 0);
        Assert.Equal(0, App.Get<ScrollRect>().velocity.y);
        content.offsetMax = new Vector2(0, -30);
        App.Run("wait 0.05");
        Assert.Equal(0, content.offsetMax.y);
    }

    [Fact]
    public void ChoosingAPromotionShowsItsScreen()
    {
        App.Showrooms();
        App.Photos(1, 12);
        // Basa's photos are complete, so its screen offers Borrar rather than Descargar; Unique,
        // with none on disk, shows the reverse.
        App.Run("send Photo selectShowRoom Basa");
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
        Assert.True(App.Shown("Logos0") && App.Shown("Foto") && App.Shown("IconoAR") && App.Shown("IconoPDF") && App.Shown("Borrar"));
        Assert.False(App.Shown("Descargar") || App.Shown("Logos1") || App.Shown("Video"));
        // UrlPromotionTexto shows the promotion's site in capitals.
        Assert.Equal("WWW.PROMOTION1.EXAMPLE", App.Text("UrlPromotionTexto"));
        Assert.Equal("Fondo_Gris", App.Obj("Fondo").GetComponent<Image>().sprite.name);
        App.Run("send MainController atras", "send Photo selectShowRoom Unique");
        Assert.True(App.Shown("Descargar") && App.Shown("Logos1"));
        Assert.False(App.Shown("Borrar"));
    }

    [Theory]
    [InlineData("Unique", "Foto Video", "IconoAR IconoPDFGrande Video360")]
    [InlineData("Alba", "Video IconoPDFGrande", "Foto IconoAR")]
    [InlineData("Minerva", "Video2 Video360 ILOBEAticos IconoPDF", "Video Foto")]
    [InlineData("Scenia", "Foto IconoAR IconoPDF", "Video IconoPDFGrande")]
    [InlineData("Rosae", "IconoAR IconoPDFGrande", "Foto Video")]
    [InlineData("Infinity", "Foto IconoPDFGrande", "Video IconoAR")]
    [InlineData("Zucchero", "IconoPDFGrande IconoInfo", "Foto Video Web")]
    [InlineData("Mentha", "Web", "IconoInfo Foto Video IconoPDFGrande")]
    [InlineData("Adagio", "IconoPDFGrande", "UrlPromotionTexto Foto")]
    public void EachKindOfPromotionShowsItsIcons(string promotion, string shown, string hidden)
    {
        // Each name doubles as the assertion message, so a failure reports which object was
        // wrongly shown or hidden.
        App.Promotion(promotion);
        Assert.All(shown.Split(' '), n => Assert.True(App.Shown(n), n));
        Assert.All(hidden.Split(' '), n => Assert.False(App.Shown(n), n));
    }

    [Theory]
    [InlineData("send MainController cambiarPantalla 0", 5, InterfaceController.state.pantallaInicio)]
    [InlineData("send Photo selectShowRoom Lagos", 0, InterfaceController.state.Inicial)]
    [InlineData("send MainController cambiarPantalla 2", 1, InterfaceController.state.Promocion)]
    [InlineData("send MainController showScreenVideo", 1, InterfaceController.state.Promocion)]
    [InlineData("send MainController showScreenVideoInicial", 5, InterfaceController.state.pantallaInicio)]
    public void BackLeavesEachScreenForItsParent(string open, int parent, InterfaceController.state state)
    {
        App.Promotion("Basa");
        // The first atras leaves Basa for the list, so every case opens its screen from the same
        // place. The second atras must land on the given pantallas index and state.
        App.Run("send MainController atras", open, "send MainController atras");
        Assert.Equal(parent, App.Get<MainController>().pantallaActual);
        Assert.Equal(state, InterfaceController.currentState);
        Assert.True(App.Shown("pantallas" + parent));
    }

    [Fact]
    public void EscapeGoesBackFromThePromotionAndTheVideoScreens()
    {
        App.Promotion("Lagos");
        App.Run("send MainController showScreenVideo");
        // The video screen sits over the promotion screen, so both are shown. Each Escape then
        // climbs one level: to 1, then 0, then screen 5, where Atras is hidden.
        Assert.True(App.Shown("pantallas4") && App.Shown("pantallas1"));
        App.Run("key Escape");
        Assert.Equal(1, App.Get<MainController>().pantallaActual);
        App.Run("key Escape");
        Assert.Equal(0, App.Get<MainController>().pantallaActual);
        App.Run("key Escape");
        Assert.True(App.Shown("pantallas5") && App.Shown("hightQuality"));
        Assert.False(App.Shown("Atras"));
        App.Run("send MainController showScreenVideoInicial", "key Escape");
        Assert.Equal(5, App.Get<MainController>().pantallaActual);
    }

    [Fact]
    public void ArMarkersOpenTheirPdf()
    {
        App.Promotion("Basa");
        // Unique is sent the same command but adds no OpenURL line, so only three PDFs are
        // expected.
        string printed = App.Run("send DownloadTargets downloadTargetPromocion", "send MainController atras", "send Photo selectShowRoom Scenia",
            "send DownloadTargets downloadTargetPromocion", "send MainController atras", "send Photo selectShowRoom Rosae",
            "send DownloadTargets downloadTargetPromocion", "send MainController atras", "send Photo selectShowRoom Unique",
            "send DownloadTargets downloadTargetPromocion");
        var urls = printed.Split('\n').Where(l => l.StartsWith("OpenURL")).ToArray();
        // Keeps the text after the last underscore without .pdf, so a link ending in _Basa.pdf
        // yields Basa.
        Assert.Equal(new[] { "Basa", "Scenia", "Rosae" }, urls.Select(u => u.Substring(u.LastIndexOf('_') + 1).Replace(".pdf", "")));
    }

    [Fact]
    public void InfoPanelCallsWritesAndOpensDocuments()
    {
        App.Promotion("Basa");
        App.Run("send ControllerInfo openInfo");
        Assert.True(App.Shown("panelInfo") && App.Shown("Logos0") && App.Shown("horario_GO"));
        Assert.Equal(InterfaceController.state.PromocionInfo, InterfaceController.currentState);
        // Each command prints exactly one OpenURL line in the order sent, and after Trim the array
        // below matches them line by line.
        string printed = App.Run("send ControllerInfo call", "send ControllerInfo SendEmail", "send ControllerInfo pdf", "send ControllerInfo pdfPortada",
            "send ControllerInfo pdfArqus", "send ControllerInfo openMaps");
        Assert.Equal(new[] { "OpenURL tel://900000001",
            "OpenURL mailto:info@promocion-a.example?subject=Promoci%C3%B3n%20Basa%20de%20la%20Mora%20-%20App%20Promotora&body=",
            "OpenURL http://www.promotora.example/www/AplicacionInfo/PDF/carpetilla_Basa_Mora.pdf",
            "OpenURL http://www.promotora.example/www/AplicacionInfo/PDF/Folleto.pdf",
            "OpenURL http://www.promotora.example/www/AplicacionInfo/PDF/Arqus_foto.pdf",
            "OpenURL https://www.google.com/maps/place/Showroom+Promocion+A" }, printed.Trim().Split('\n'));
        App.Run("key Escape");
        Assert.False(App.Shown("panelInfo") || App.Shown("horario_GO"));
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);

        // Minerva uses openInfoMinerva, which shows Logos10 and a map link of its own. Closing the
        // panel brings Minerva's Logos3 back.
        App.Run("send MainController atras", "send Photo selectShowRoom Minerva", "send ControllerInfo openInfoMinerva");
        Assert.True(App.Shown("Logos10"));
        Assert.Contains("Showroom+Promocion+I", App.Run("send ControllerInfo openMaps"));
        App.Run("send ControllerInfo closeInfo");
        Assert.False(App.Shown("panelInfo") || App.Shown("Logos10"));
        Assert.True(App.Shown("Logos3"));
    }

    [Fact]
    public void AmbientsSwapTheMaterialsOfEveryRoom()
    {
        App.Showrooms();
        App.Run("send controllerAmbientes changeAmbient 3");
        // Ambient 3 gives both rooms the same two materials, ambiente30 then ambiente31, in slot
        // order.
        foreach (var room in new[] { "changeMaterials1", "changeMaterials2" })
            Assert.Equal(new[] { "ambiente30", "ambiente31" }, App.Obj(room).GetComponent<Renderer>().materials.Select(m => m.name));
    }

    [Fact]
    public void SmallHelpersHideAndSwapTheirObjects()
    {
        App.Showrooms();
        Assert.False(App.Shown("iconoOtro1") || App.Shown("warningVideo"));
        App.Obj("warningVideo").SetActive(true);
        App.Obj("PanelwarningVideo").SetActive(true);
        // After the four helpers run, g, Cube, both video warnings and the
        // controllerLetraBotonesShowRoom object itself are hidden. The three iconoOtro objects are
        // shown.
        App.Run("send hideObject hide", "send hideCube hidecube", "send desconectarWarningVideo desconectar", "send controllerLetraBotonesShowRoom activateShowRoomMenu");
        Assert.False(App.Shown("g") || App.Shown("Cube") || App.Shown("warningVideo") || App.Shown("PanelwarningVideo") || App.Shown("controllerLetraBotonesShowRoom"));
        Assert.True(App.Shown("iconoOtro1") && App.Shown("iconoOtro2") && App.Shown("iconoOtro3"));
        // Within 0.15 s the movGif material must switch to another texture whose name starts with
        // texturas.
        var gif = App.Obj("movGif").GetComponent<Renderer>().material;
        var first = gif.mainTexture;
        App.Run("wait 0.15");
        Assert.NotSame(first, gif.mainTexture);
        Assert.StartsWith("texturas", gif.mainTexture.name);
        // A tap at 10,10 must print this exact log line.
        Assert.Contains("SIIUUU: ScrollActive", App.Run("tap 10 10"));
    }
}
