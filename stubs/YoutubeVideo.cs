// Stand-in for the YouTube link extractor and YouTube: maps a link to <YOUTUBE_STREAMS><id>/<quality>.mp4 when that stream exists, else "fail".
using System;
using System.IO;
using System.Net;
using UnityEngine;

public class YoutubeVideo : MonoBehaviour
{
    public string RequestVideo(string url, int quality)
    {
        string id = null;
        if (url.Contains("v=")) id = url.Substring(url.IndexOf("v=") + 2).Split('&')[0];
        else if (url.Contains("youtu.be/")) id = url.Substring(url.IndexOf("youtu.be/") + 9).Split('?')[0];
        string streams = Environment.GetEnvironmentVariable("YOUTUBE_STREAMS");
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(streams)) return "fail";
        string stream = streams + id + "/" + quality + ".mp4";
        if (!stream.StartsWith("http")) return File.Exists(stream) ? stream : "fail";
        try
        {
            var request = (HttpWebRequest)WebRequest.Create(stream);
            request.Method = "HEAD";
            request.Timeout = 10000;
            using (request.GetResponse()) return stream;
        }
        catch (WebException)
        {
            return "fail";
        }
    }
}
