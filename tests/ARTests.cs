/*
 * xUnit tests that drive the AR module through App.Run command strings and then read what the
 * stubs kept: which objects are shown, animator state names, the Vuforia camera's flash, direction
 * and focus calls, the photo and video files written and the printed output. Every test starts
 * with App.Promotion("Basa"), which restarts the app on an empty data folder. The photo and video
 * tests delete the files they wrote through Remove in a finally block. CameraDevice.Instance and
 * the RecordVideo fields are static, so tests must not run in parallel.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class ARTests : AppTests
{
    /// <summary>
    /// Gives the stub Animator's last played state name, which stays empty until something plays.
    /// </summary>
    static Animator Anim(string name) => App.Obj(name).GetComponent<Animator>();
    static Sprite Sprite(string name) => App.Obj(name).GetComponent<Image>().sprite;

    /// <summary>
    /// Brings a test to a common starting AR view: the Basa promotion, AR mode after 0.2 s, then
    /// the info panel and info button commands.
    /// </summary>
    static void InAR()
    {
        App.Promotion("Basa");
        App.Run("send MainController changeToAR", "wait 0.2", "send activateObjetoInterfaz activatePanel",
            "send ControllerInterfaceAR buttomInfoDesactivate", "send activateObjetoInterfaz desactivatePanel");
    }

    // Removes a file the app wrote on the phone's storage, and the folders it left empty.
    static void Remove(string path)
    {
        // Lets a finally block pass a path that was never set.
        if (path == null) return;
        File.Delete(path);
        // Climbs from the file's folder upward and deletes each folder while it exists and is
        // empty. It stops at the first folder holding anything, at a missing one, or at the root
        // "/", so the climb never goes past the top.
        for (var dir = Path.GetDirectoryName(path); dir != "/" && Directory.Exists(dir) && !Directory.EnumerateFileSystemEntries(dir).Any(); dir = Path.GetDirectoryName(dir))
            Directory.Delete(dir);
    }

    [Fact]
    public void ArModeInfoPanelOrientationTapsFlashCameraAndExit()
    {
        App.Promotion("Basa");
        // CameraDevice.Instance is static and outlives each test, so the focus check at the end
        // counts calls from this point instead of expecting an absolute number.
        int focus = CameraDevice.Instance.FocusCalls;
        App.Run("send MainController changeToAR", "wait 0.2");
        Assert.True(App.Shown("moduloAR") && App.Shown("infoPanelV") && App.Shown("CanvasV"));
        Assert.False(App.Shown("moduloGlobal"));
        Assert.Equal("showInfoV", Anim("animacionInfoV").state);
        // Escape while the info panel is open is expected to hide only that panel; the Escape near
        // the end leaves AR.
        App.Run("send activateObjetoInterfaz activatePanel", "key Escape");
        Assert.Equal("hideInfoV", Anim("animacionInfoV").state);
        Assert.True(App.Shown("moduloAR"));
        App.Run("send activateObjetoInterfaz desactivatePanel", "tilt LandscapeLeft");
        Assert.True(App.Shown("CanvasH"));
        Assert.False(App.Shown("CanvasV") || App.Shown("infoPanelH"));
        // In landscape the recording is 1280 wide, while the portrait video in the video test is
        // 720x1280.
        Assert.Equal(1280, App.Get<RecordVideo>().videoWidth);
        // A tap at y 1800 must leave the horizontal canvas animator unplayed (still ""), while a
        // tap at y 900 plays Show.
        App.Run("tap 500 1800");
        Assert.Equal("", Anim("animacionCanvasHorizontal").state);
        App.Run("tap 500 900");
        Assert.Equal("Show", Anim("animacionCanvasHorizontal").state);
        App.Run("send ControllerInterfaceAR activateFlash");
        Assert.True(CameraDevice.Instance.Flash && App.Shown("flashOnH"));
        App.Run("send ControllerInterfaceAR desactivateFlash");
        Assert.False(CameraDevice.Instance.Flash || App.Shown("flashOnH"));
        // Each camera switch gets 0.6 s before the direction is read; two switches go front and
        // then back, and the camera must still be running.
        App.Run("send ControllerInterfaceAR changeCameraMode", "wait 0.6");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.Direction);
        App.Run("send ControllerInterfaceAR changeCameraMode", "wait 0.6");
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.Direction);
        Assert.True(CameraDevice.Instance.Running);
        App.Run("wait 3");
        // After 3 s, exactly one more focus-mode call is expected than before entering AR.
        Assert.Equal(focus + 1, CameraDevice.Instance.FocusCalls);
        App.Run("key Escape");
        Assert.Equal(InterfaceController.state.Promocion, InterfaceController.currentState);
        Assert.True(App.Shown("moduloGlobal") && App.Shown("pantallas1"));
        Assert.False(App.Shown("moduloAR"));
    }

    [Fact]
    public void PhotoIsCapturedSavedAndShared()
    {
        InAR();
        var capture = App.Get<CapturePhoto>();
        // The finally block deletes the final photo even when an assertion fails.
        try
        {
            App.Run("send ControllerInterfaceAR changeToSharePhoto");
            // The share panel opens at once, while CanvasV is hidden and only shows again 0.1 s
            // later.
            Assert.True(App.Obj("panelSharePhotoV").activeSelf);
            Assert.False(App.Shown("CanvasV"));
            App.Run("wait 0.1");
            Assert.True(App.Shown("CanvasV"));
            // Assert.Same requires the very texture object captured, not an equal copy, in both
            // share images.
            Assert.Same(capture.m_Texture, Sprite("imageShareVertical").texture);
            Assert.Same(capture.m_Texture, Sprite("imageShareHorizontal").texture);
            App.Run("send SharePhoto savePhoto");
            // Both the temporary and the final file must begin with FF D8, the JPEG start-of-image
            // marker, which the stub's EncodeToJPG writes.
            foreach (var path in new[] { capture.destinationTemp, capture.destinationFinal })
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(path).Take(2));
            string shared = App.Run("send SharePhoto ButtonShare", "wait 0.05");
            Assert.Contains("type=image/jpeg", shared);
            Assert.Contains("STREAM=file://" + capture.destinationFinal, shared);
            Assert.True(File.Exists(Path.Combine(App.Data, capture.filename)));
            Assert.True(App.Obj("buttonShareV").GetComponent<Image>().enabled);
        }
        finally { Remove(capture.destinationFinal); }
    }

    [Fact]
    public void VideoIsRecordedSharedOrDiscarded()
    {
        InAR();
        try
        {
            // After 2.1 s of recording, the counter shows whole seconds: 00:02.
            App.Run("send ControllerInterfaceAR changeToRecordVideo", "wait 2.1");
            Assert.True(RecordVideo.isRunning && App.Shown("panelRecordVideoV"));
            Assert.Equal("Grabando: 00:02", App.Text("textoRecordV"));
            string stopped = App.Run("send ControllerInterfaceAR stopVideo", "wait 0.1");
            // The stub ScreenshotManager.Save2 prints "Gallery " followed by the path, so this
            // shows the video was handed to the gallery.
            Assert.Contains("Gallery " + RecordVideo.filePath, stopped);
            // 2.1 s at 25 fps is about 52 frames, so the pattern accepts 50 to 59.
            Assert.Matches(@"^video 720x1280 25 fps, 5[0-9] frames", File.ReadAllText(RecordVideo.filePath));
            Assert.True(App.Shown("panelShareVideoV") && Sprite("videoShareVertical") != null);
            Assert.False(App.Shown("textoRecordV"));
            string shared = App.Run("send ShareVideo ButtonShare", "wait 0.05");
            Assert.Contains("type=video/mpeg", shared);
            Assert.Contains("STREAM=file://" + RecordVideo.filePath, shared);
            // Deleting the first video here means the File.Exists check below sees only what the
            // discarded second recording left.
            Remove(RecordVideo.filePath);

            // Leaving for the main panel 0.5 s into a second recording must stop it and keep no
            // file.
            App.Run("send ControllerInterfaceAR changeToMainPanel", "send ControllerInterfaceAR changeToRecordVideo", "wait 0.5",
                "send ControllerInterfaceAR changeToMainPanel");
            Assert.False(RecordVideo.isRunning || File.Exists(RecordVideo.filePath));
            Assert.True(App.Shown("panelMainV"));
        }
        finally { Remove(RecordVideo.filePath); }
    }

    [Theory]
    [InlineData("Portrait", "CanvasV", "CanvasH")]
    [InlineData("LandscapeRight", "CanvasH", "CanvasV")]
    public void CaptureHidesOnlyTheCanvasInUse(string orientation, string used, string other)
    {
        InAR();
        App.Run("tilt " + orientation, "send ControllerInterfaceAR changeToSharePhoto");
        // activeSelf reads each canvas's own flag regardless of its parents, so the checks see
        // exactly what the capture toggled.
        Assert.False(App.Obj(used).activeSelf);
        bool otherBefore = App.Obj(other).activeSelf;
        App.Run("wait 0.1");
        Assert.True(App.Obj(used).activeSelf);
        Assert.Equal(otherBefore, App.Obj(other).activeSelf);
        // The captured texture takes the screen's width in either orientation.
        Assert.Equal(Screen.width, App.Get<CapturePhoto>().m_Texture.width);
    }
}
