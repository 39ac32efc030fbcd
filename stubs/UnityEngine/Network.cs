// Stand-in for UnityEngine's WWW (file:// read from disk, http:// fetched with HttpClient, in the
// background; yieldable in a coroutine), AssetBundle, Ping and AndroidJavaClass.
// Ping never sends to the address the code names: it pings the host named by the
// UNITY_PING_HOST environment variable, this machine (127.0.0.1) by default, and fails while the
// host reports no network (Application.internetReachability).
// AndroidJavaClass is a device stand-in: it answers the native calls the game makes from a small
// table, with the device's SDK level taken from UNITY_ANDROID_SDK (default 21).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Task task;
        private volatile float loaded;
        private byte[] data;
        private string failure;
        private AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(() => Load(url));
        }

        public string url { get; private set; }

        private async Task Load(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = await File.ReadAllBytesAsync(uri.LocalPath);
                    return;
                }
                using (HttpResponseMessage response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    long total = response.Content.Headers.ContentLength ?? 0;
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        byte[] chunk = new byte[16384];
                        int read;
                        while ((read = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0)
                        {
                            buffer.Write(chunk, 0, read);
                            if (total > 0)
                            {
                                loaded = Math.Min(0.99f, (float)buffer.Length / total);
                            }
                        }
                        data = buffer.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                failure = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + address : e.Message;
            }
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public float progress
        {
            get { return isDone ? 1f : loaded; }
        }

        public string error
        {
            get { return isDone ? failure : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? data : null; }
        }

        public string text
        {
            get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && bytes != null)
                {
                    bundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), bytes);
                }
                return bundle;
            }
        }

        /// <summary>
        /// Nothing happens here, so an unfinished load goes on in the background. Unity aborts a
        /// pending request on Dispose and frees it.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A bundle file holds its content as one text asset named after the file.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        private readonly byte[] content;

        internal AssetBundle(string name, byte[] content)
        {
            this.name = name;
            this.content = content;
        }

        public Object[] LoadAllAssets()
        {
            return new Object[] { new TextAsset(content) { name = name } };
        }
    }

    public sealed class Ping
    {
        private readonly Task<long> reply;

        public Ping(string address)
        {
            this.ip = address;
            string host = Environment.GetEnvironmentVariable("UNITY_PING_HOST");
            if (string.IsNullOrEmpty(host))
            {
                host = "127.0.0.1";
            }
            // A device with no network reaches nothing.
            reply = Application.internetReachability == NetworkReachability.NotReachable ? Task.FromResult(-1L) : Task.Run(() => Send(host));
        }

        private static long Send(string host)
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                {
                    System.Net.NetworkInformation.PingReply answer = ping.Send(host, 2000);
                    return answer.Status == System.Net.NetworkInformation.IPStatus.Success ? answer.RoundtripTime : -1;
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public string ip { get; private set; }

        public bool isDone
        {
            get { return reply.IsCompleted; }
        }

        public int time
        {
            get { return reply.IsCompleted ? (int)reply.Result : -1; }
        }

        /// <summary>
        /// Nothing happens here, so the background ping runs to its own end whether or not this is
        /// called.
        /// </summary>
        public void DestroyPing()
        {
        }
    }

    public class AndroidJavaClass : IDisposable
    {
        private static readonly Dictionary<string, Func<object[], object>> natives = new Dictionary<string, Func<object[], object>>
        {
            // The YouTube app plays videos from Android 4.0.3 (SDK 15) on.
            { "com.android.custom.AndroidNativeBridge.IsAndroidSDKVersionCanPlayYoutube", args => SdkVersion >= 15 }
        };

        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        private static int SdkVersion
        {
            get
            {
                int level;
                return int.TryParse(Environment.GetEnvironmentVariable("UNITY_ANDROID_SDK"), out level) ? level : 21;
            }
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Func<object[], object> native;
            if (!natives.TryGetValue(className + "." + methodName, out native))
            {
                throw new InvalidOperationException("No static method " + methodName + " on Java class " + className);
            }
            return (T)native(args);
        }

        public void Dispose()
        {
        }
    }
}
