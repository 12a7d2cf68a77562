/*
 * Plays main-menu, promotion and 360 videos and checks the MediaPlayerCtrl components found by
 * object name: plano for flat video, and sphere plus sphereAudio for 360. It also covers quality
 * switches, cardboard mode and the return to the calling screen. Seek positions are in
 * milliseconds, and the slider checks put 0.5 near 2000 and 0.25 near 1000. The served clips
 * therefore run about four seconds, which the wait lengths are sized for.
 */
using System;
using UnityEngine;
using Xunit;

public class VideoTests : AppTests
{
    static MediaPlayerCtrl PlayerOn(string name) => App.Obj(name).GetComponent<MediaPlayerCtrl>();

    [Fact]
    public void MainMenuVideosPlayAndReturnToTheMenu()
    {
        App.Start();
        App.Run("send controllerMainMenu activateVerVideo");
        Assert.True(App.Shown("canvasVideoAux") && App.Shown("atras"));
        // Escape closes the video chooser without playing anything.
        App.Run("key Escape");
        Assert.False(App.Shown("canvasVideoAux"));
        App.Run("send controllerMainMenu activateVerVideo", "send controllerMainMenu playVideo1", "wait 1.5");
        Assert.Equal(InterfaceController.state.modoVideoDigital, InterfaceController.currentState);
        Assert.False(App.Shown("canvasGeneral"));
        // The clip's length reads 00:04; 4 seconds later it has ended and the menu is back in the
        // Inicial state.
        Assert.Equal("00:04", App.Text("finalTime"));
        App.Run("wait 4");
        Assert.True(App.Shown("canvasGeneral"));
        Assert.False(App.Shown("ModuloVideoDigital") || App.Shown("canvasVideoAux"));
        Assert.Equal(InterfaceController.state.Inicial, InterfaceController.currentState);
        App.Run("send controllerMainMenu playVideo2", "wait 1.5");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, PlayerOn("plano").GetCurrentState());
        // Escape stops video 2 and restores portrait orientation along with the menu.
        App.Run("key Escape");
        Assert.True(App.Shown("canvasGeneral"));
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Theory]
    [InlineData("Unique", "playVideo", 1)]
    [InlineData("Alba", "playVideo", 1)]
    [InlineData("Lagos", "playVideo", 1)]
    [InlineData("Minerva", "playVideo2", 1)]
    [InlineData("Basa", "playVideoInicial", 5)]
    [InlineData("Basa", "playVideoInicialSpot", 5)]
    public void PromotionVideosPlayToTheEnd(string promotion, string play, int screenAfter)
    {
        // Each video ends within 5.5 s and returns to screenAfter: 1, the promotion screen, for
        // promotion videos, and 5 for Basa's two opening videos.
        App.Promotion(promotion);
        App.Run("send MainController " + play, "wait 1.5");
        Assert.Equal(InterfaceController.state.modoVideoDigital, InterfaceController.currentState);
        Assert.True(App.Shown("moduloDigital"));
        Assert.False(App.Shown("moduloGlobal"));
        App.Run("wait 4");
        Assert.True(App.Shown("moduloGlobal"));
        Assert.False(App.Shown("moduloDigital"));
        Assert.Equal(screenAfter, App.Get<MainController>().pantallaActual);
    }

    [Fact]
    public void PromotionVideoControls()
    {
        App.Promotion("Unique");
        App.Run("send MainController playVideo", "wait 0.5");
        Assert.True(App.Shown("Gif"));
        // Escape during loading cancels the video, hides both loading objects and returns to
        // screen 1.
        App.Run("key Escape");
        Assert.False(App.Shown("Gif") || App.Shown("GifCanvas"));
        Assert.True(App.Shown("pantallas1"));
        App.Run("send MainController playVideo", "wait 1.3", "send videoDigitalController pauseVideo", "wait 0.3");
        var media = PlayerOn("plano");
        int paused = media.GetSeekPosition();
        Assert.True(App.Shown("Play"));
        Assert.False(App.Shown("Pause"));
        App.Run("wait 0.3");
        // While paused, the position must not move over 0.3 s.
        Assert.Equal(paused, media.GetSeekPosition());
        // Sliding to 0.5 seeks to about 2000 ms, and the clock reads 00:02. Resuming for 0.5 s
        // then passes 2300.
        App.Run("slide scroll 0.5");
        Assert.InRange(media.GetSeekPosition(), 1950, 2050);
        Assert.Equal("00:02", App.Text("currentTime"));
        App.Run("send videoDigitalController playVideo", "wait 0.5");
        Assert.True(media.GetSeekPosition() > 2300);
        // 720 keeps playing from the same point. The 1080 choice further down instead leaves the
        // player NOT_READY with the negro texture on plano.
        App.Run("send videoDigitalController changeQuality 720", "wait 0.3");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, media.GetCurrentState());
        Assert.True(media.GetSeekPosition() > 2300);
        App.Run("send videoDigitalController changeToCardboard");
        Assert.True(GvrViewer.Instance.VRModeEnabled);
        Assert.False(App.Shown("canvasVideoPanelDigital"));
        // changeTo360 leaves VR mode and brings the flat control panel back.
        App.Run("send videoDigitalController changeTo360");
        Assert.False(GvrViewer.Instance.VRModeEnabled);
        Assert.True(App.Shown("canvasVideoPanelDigital"));
        App.Run("send videoDigitalController changeQuality 1080", "wait 0.3");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, media.GetCurrentState());
        Assert.Equal("negro", App.Obj("plano").GetComponent<Renderer>().material.mainTexture.name);
        // Escape from cardboard goes straight back to screen 1 with VR off.
        App.Run("send videoDigitalController changeToCardboard", "key Escape");
        Assert.Equal(1, App.Get<MainController>().pantallaActual);
        Assert.False(GvrViewer.Instance.VRModeEnabled);
    }

    [Fact]
    public void AVideoThatCannotBeHadShowsTheConnectionWarning()
    {
        App.Promotion("Basa");
        // Basa's video cannot be played. Within 1 s the connection warning replaces the loading
        // Gif, and 3.5 s later the app is back in Promocion, in portrait.
        App.Run("send MainController playVideo", "wait 1");
        Assert.True(App.Shown("canvasConexion"));
        Assert.False(App.Shown("Gif"));
        App.Run("wait 3.5");
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // salirVideoDigital clears the warning and shows the promotion screen.
        App.Run("send MainController salirVideoDigital");
        Assert.True(App.Shown("pantallas1"));
        Assert.False(App.Shown("canvasConexion"));
    }

    [Theory]
    [InlineData(720, 1280, false)]
    [InlineData(1080, 1920, true)]
    [InlineData(1920, 1080, true)]
    [InlineData(1000, 2200, false)]
    public void Video360TakesTheQualityOfTheScreensShortSide(int width, int height, bool twoPlayers)
    {
        // Quality follows the screen's short side. 720 uses the sphere player alone, leaving
        // sphereAudio NOT_READY. 1080 in either orientation adds sphereAudio, kept within 250 ms
        // of the video. 1000x2200 has a short side of 1000 and behaves like 720.
        App.Promotion("Minerva", width, height);
        App.Run("send MainController playVideo360", "wait 2");
        Assert.Equal(InterfaceController.state.modoVideo360, InterfaceController.currentState);
        Assert.True(App.Shown("camaraVideo"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, PlayerOn("sphere").GetCurrentState());
        var audio = PlayerOn("sphereAudio");
        Assert.Equal(twoPlayers ? MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING : MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, audio.GetCurrentState());
        if (twoPlayers) Assert.InRange(PlayerOn("sphere").GetSeekPosition() - audio.GetSeekPosition(), -250, 250);
    }

    [Fact]
    public void Video360Controls()
    {
        App.Promotion("Minerva");
        // Pausing the video also pauses sphereAudio, and sliding to 0.25 seeks both to about 1000
        // ms.
        App.Run("send MainController playVideo360", "wait 2", "send videoController pauseVideo", "wait 0.3");
        var video = PlayerOn("sphere");
        var audio = PlayerOn("sphereAudio");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, audio.GetCurrentState());
        App.Run("slide scroll 0.25");
        Assert.InRange(video.GetSeekPosition(), 950, 1050);
        Assert.InRange(audio.GetSeekPosition(), 950, 1050);
        // Dropping to 720 stops the separate audio while the video keeps its place. Returning to
        // 1080 brings the audio back in step.
        App.Run("send videoController playVideo", "send videoController changeQualityTo720", "wait 0.3");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, video.GetCurrentState());
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, audio.GetCurrentState());
        Assert.True(video.GetSeekPosition() >= 1000);
        App.Run("send videoController changeQualityTo1080", "wait 0.5");
        Assert.True(video.GetSeekPosition() >= 1000);
        Assert.InRange(video.GetSeekPosition() - audio.GetSeekPosition(), -250, 250);
        App.Run("send videoController changeToCardboard");
        Assert.True(GvrViewer.Instance.VRModeEnabled && App.Shown("canvasVideoPanelCardboard"));
        // 1440 leaves the sphere NOT_READY with the negro texture, as 1080 does for the flat
        // player.
        App.Run("send videoController changeTo360", "send videoController changeQualityTo1440", "wait 0.3");
        Assert.False(GvrViewer.Instance.VRModeEnabled || App.Shown("canvasVideoPanelCardboard"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, video.GetCurrentState());
        Assert.Equal("negro", App.Obj("sphere").GetComponent<Renderer>().material.mainTexture.name);
        // Escape from 360 cardboard goes back to the promotion screen, with moduloGlobal shown and
        // VR off.
        App.Run("send videoController changeToCardboard", "key Escape");
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
        Assert.True(App.Shown("moduloGlobal"));
        Assert.False(App.Shown("moduloVR") || GvrViewer.Instance.VRModeEnabled);
        // A fresh play with no interruptions reaches the end within 6.5 s and returns to screen 1.
        App.Run("send MainController playVideo360", "wait 6.5");
        Assert.True(App.Shown("pantallas1"));
    }

    [Fact]
    public void Video360ThatStallsNearItsEndGoesOnToTheEnd()
    {
        App.Promotion("Minerva");
        // 0.91 of the roughly 4000 ms clip is about 3640 ms, so the stall below hits near the end.
        App.Run("send MainController playVideo360", "wait 2", "send videoController pauseVideo", "slide scroll 0.91", "send videoController playVideo");
        var video = PlayerOn("sphere");
        // The 1080 stream stalls for half a second.
        for (float end = Time.time + 0.5f; Time.time < end; Player.Frame()) video.Pause();
        App.Run("wait 1.5");
        // Despite the stall, the video must finish and return to Promocion with no loading canvas
        // left.
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
        Assert.False(App.Shown("GifCanvas"));
    }

    [Fact]
    public void VideosWithoutServerShowTheConnectionWarning()
    {
        App.Promotion("Minerva");
        // The server is stopped directly here, and the finally restarts it even if an assert
        // fails.
        Player.Server.Stop();
        try
        {
            App.Run("send MainController playVideo360", "wait 1.5");
            Assert.True(App.Shown("canvasConexion"));
            App.Run("wait 3.5");
            Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
            // The flat promotion video gets the same warning after leaving the 360 one.
            App.Run("send MainController salirVideo360", "send MainController playVideo", "wait 1.5");
            Assert.True(App.Shown("canvasConexion"));
        }
        finally { Player.Server.Start(); }
    }
}
