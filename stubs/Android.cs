// Stand-in for Unity's Android bridge: the share intent and the phone's share sheet, and JNI with the video capture plug-in class (counts frames, writes the file at stop).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public string className;
        public Dictionary<string, object> values = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string method, params object[] args)
        {
            // Setters are stored as key/value pairs, with setType becoming "type", and putExtra
            // stores its key and value. Nothing reaches Java, unlike Unity's AndroidJavaObject,
            // which calls the Java method through JNI.
            if (method == "putExtra") values[(string)args[0]] = args[1];
            else values[method.Substring(3).ToLower()] = args[0];
            return (T)(object)this;
        }

        // The phone's share sheet: prints the chooser's title and the intent.
        public void Call(string method, params object[] args)
        {
            var chooser = (AndroidJavaObject)args[0];
            var intent = (AndroidJavaObject)chooser.values["intent"];
            Console.WriteLine("Share \"" + chooser.values["title"] + "\" " + string.Join(" ", intent.values.Select(v => v.Key + "=" + v.Value)));
        }

        public T GetStatic<T>(string field)
        {
            if (field == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            return (T)(object)("android.intent." + (field.StartsWith("ACTION_") ? "action." + field.Substring(7) : "extra." + field.Substring(6)));
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            var result = new AndroidJavaObject(method == "parse" ? "android.net.Uri" : "android.content.Intent");
            if (method == "parse") result.values["uri"] = args[0];
            else { result.values["intent"] = args[0]; result.values["title"] = args[1]; }
            return (T)(object)result;
        }

        public override string ToString() => values.TryGetValue("uri", out var uri) ? (string)uri : className;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public struct jvalue
    {
        public int i;
        public IntPtr l;
    }

    public static class AndroidJNIHelper
    {
        public static jvalue[] CreateJNIArgArray(object[] args) =>
            args.Select(a => a is int n ? new jvalue { i = n } : new jvalue { l = AndroidJNI.Handle(a) }).ToArray();
    }

    // JNI over a table of handles; the one Java class it knows is the capture plug-in's.
    public static class AndroidJNI
    {
        const string Capturing = "com/intel/inde/mp/samples/unity/Capturing";
        static readonly List<object> handles = new List<object> { null };

        internal static IntPtr Handle(object o) { handles.Add(o); return new IntPtr(handles.Count - 1); }
        static object Get(IntPtr h) => handles[h.ToInt32()];

        public static IntPtr FindClass(string name) => name == Capturing ? Handle(name) : IntPtr.Zero;
        public static IntPtr GetMethodID(IntPtr cls, string name, string sig) => Get(cls) as string == Capturing ? Handle(name) : IntPtr.Zero;
        public static IntPtr GetStaticMethodID(IntPtr cls, string name, string sig) => GetMethodID(cls, name, sig);
        /// <summary>
        /// Returns this fixed path for any class and method.
        /// </summary>
        public static string CallStaticStringMethod(IntPtr cls, IntPtr method, jvalue[] args) => "/sdcard/DCIM/";
        public static IntPtr NewObject(IntPtr cls, IntPtr ctor, jvalue[] args) => Handle(new Capturer());
        public static IntPtr NewGlobalRef(IntPtr obj) => obj;
        public static void DeleteLocalRef(IntPtr obj) { }
        public static IntPtr NewStringUTF(string s) => Handle(s);

        public static void CallVoidMethod(IntPtr obj, IntPtr method, jvalue[] args)
        {
            var c = (Capturer)Get(obj);
            switch ((string)Get(method))
            {
                case "initCapturing": c.size = args[0].i + "x" + args[1].i; c.fps = args[2].i; break;
                case "startCapturing": c.path = (string)Get(args[0].l); c.frames = 0; break;
                case "captureFrame": c.frames++; break;
                case "stopCapturing":
                    Directory.CreateDirectory(Path.GetDirectoryName(c.path));
                    File.WriteAllText(c.path, "video " + c.size + " " + c.fps + " fps, " + c.frames + " frames\n");
                    break;
            }
        }

        class Capturer
        {
            public string size, path;
            public int fps, frames;
        }
    }
}
