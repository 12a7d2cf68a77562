// Stand-in for the mobile video player plug-in: fetches the stream, reads its length from the MP4's mvhd box and plays by the clock; nothing is decoded.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    public bool m_bAutoPlay = true;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    WWW stream;
    bool loaded;
    int duration;
    float position;

    public void Load(string url)
    {
        stream = new WWW(url.StartsWith("http") ? url : "file://" + url);
        loaded = false;
        duration = 0;
        position = 0;
        state = MEDIAPLAYER_STATE.NOT_READY;
    }

    public void UnLoad()
    {
        stream?.Dispose();
        stream = null;
        loaded = false;
        duration = 0;
        position = 0;
        state = MEDIAPLAYER_STATE.NOT_READY;
    }

    void Update()
    {
        if (stream != null && !loaded && stream.isDone)
        {
            loaded = true;
            duration = stream.error == null ? ReadDuration(stream.bytes) : -1;
            state = duration < 0 ? MEDIAPLAYER_STATE.ERROR : m_bAutoPlay ? MEDIAPLAYER_STATE.PLAYING : MEDIAPLAYER_STATE.READY;
        }
        if (state == MEDIAPLAYER_STATE.PLAYING)
        {
            position += Time.deltaTime;
            if (position * 1000 >= duration)
            {
                position = duration / 1000f;
                state = MEDIAPLAYER_STATE.END;
            }
        }
    }

    // The movie header gives the time scale and the duration in its units; -1 when there is none.
    static int ReadDuration(byte[] mp4)
    {
        for (int i = 4; i + 32 < mp4.Length; i++)
        {
            if (mp4[i] != 'm' || mp4[i + 1] != 'v' || mp4[i + 2] != 'h' || mp4[i + 3] != 'd') continue;
            bool v1 = mp4[i + 4] == 1;
            int at = i + 8 + (v1 ? 16 : 8);
            long scale = Read(mp4, at, 4), length = Read(mp4, at + 4, v1 ? 8 : 4);
            return scale == 0 ? -1 : (int)(length * 1000 / scale);
        }
        return -1;
    }

    static long Read(byte[] b, int at, int count)
    {
        long v = 0;
        for (int k = 0; k < count; k++) v = v << 8 | b[at + k];
        return v;
    }

    public void Play()
    {
        if (loaded && state != MEDIAPLAYER_STATE.ERROR && state != MEDIAPLAYER_STATE.END) state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        if (!loaded || state == MEDIAPLAYER_STATE.ERROR) return;
        state = MEDIAPLAYER_STATE.STOPPED;
        position = 0;
    }

    public MEDIAPLAYER_STATE GetCurrentState() => state;
    public int GetSeekPosition() => (int)(position * 1000);
    public int GetDuration() => Math.Max(duration, 0);
    public int GetCurrentSeekPercent() => stream == null ? 0 : (int)(stream.progress * 100);
    public float GetSeekBarValue() => duration > 0 ? position * 1000 / duration : 0;

    public void SetSeekBarValue(float value)
    {
        if (duration <= 0) return;
        position = value * duration / 1000;
    }
}
