// Stand-in for Unity's WWW downloads and asset bundles: real HTTP GET (http_proxy honoured) or file://, a bundle being a text file of asset names.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class WWW : YieldInstruction, IDisposable
    {
        volatile float _progress;
        volatile bool _isDone;
        volatile string _error;
        byte[] data;
        HttpWebRequest request;

        public WWW(string url)
        {
            new Thread(() => Fetch(url)) { IsBackground = true }.Start();
        }

        void Fetch(string url)
        {
            try
            {
                if (url.StartsWith("file://"))
                    data = File.ReadAllBytes(url.Substring(7));
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = request.ReadWriteTimeout = 30000;
                    using (var response = request.GetResponse())
                    using (var stream = response.GetResponseStream())
                    {
                        long length = response.ContentLength;
                        var ms = new MemoryStream();
                        var buffer = new byte[16384];
                        int n;
                        while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            ms.Write(buffer, 0, n);
                            if (length > 0) _progress = 0.99f * ms.Length / length;
                        }
                        data = ms.ToArray();
                    }
                }
                _progress = 1;
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
            _isDone = true;
        }

        public float progress => _progress;
        public bool isDone => _isDone;
        public string error => _error;
        public byte[] bytes => data;
        public AssetBundle assetBundle => data == null ? null : new AssetBundle(Encoding.UTF8.GetString(data));
        internal override bool Ready => _isDone;

        public void Dispose()
        {
            request?.Abort();
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    public class AssetBundle : Object
    {
        readonly string[] names;
        internal AssetBundle(string text) { names = text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries); }
        public bool Contains(string name) => names.Contains(name);
        /// <summary>
        /// Always gives a new Material named after the asset, already done, whatever type is asked
        /// for; Unity loads the bundle's real asset of that type asynchronously.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name, Type type) => new AssetBundleRequest { asset = new Material(name), isDone = true };
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }
}
