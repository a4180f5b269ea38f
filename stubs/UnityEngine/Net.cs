// Stand-in for the Unity engine's WWW, WWWForm, AssetBundle and yield instructions. WWW does real HTTP
// (and file://); the host names listed in the setting host_map ("name=127.0.0.1:port,...") are sent to
// this machine instead. An asset bundle's contents are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
// (isDone waits for the reply: see there)

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        /// <summary>
        /// Unity sends added binary data as a multipart file part, but this stub adds it as an
        /// ordinary text field holding the bytes in base64, and the headers below always name a
        /// URL-encoded form.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    public sealed class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;
        AssetBundle m_bundle;
        public readonly string url;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            string target = MapHost(url);
            m_task = Task.Run(() => Fetch(target, postData));
        }

        /// <summary>Sends the code's fixed host names to this machine, as the setting host_map says.</summary>
        public static string MapHost(string url)
        {
            foreach (string pair in Engine.Setting("host_map", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                if (kv.Length != 2) continue;
                foreach (string scheme in new[] { "http://", "https://" })
                    if (url.StartsWith(scheme + kv[0].Trim() + "/") || url == scheme + kv[0].Trim())
                        return "http://" + kv[1].Trim() + url.Substring(scheme.Length + kv[0].Trim().Length);
            }
            return url;
        }

        void Fetch(string target, byte[] postData)
        {
            try
            {
                if (target.StartsWith("file://"))
                {
                    string path = target.Substring("file://".Length);
                    if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
                    else m_error = "Couldn't open file " + path;
                    return;
                }
                if (!target.StartsWith("http://") && !target.StartsWith("https://")) { m_error = "Unsupported URL " + target; return; }
                HttpResponseMessage r;
                if (postData == null) r = s_http.GetAsync(target).Result;
                else
                {
                    ByteArrayContent body = new ByteArrayContent(postData);
                    body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    r = s_http.PostAsync(target, body).Result;
                }
                m_bytes = r.Content.ReadAsByteArrayAsync().Result;
                if (!r.IsSuccessStatusCode) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                m_error = (e.InnerException ?? e).Message;
            }
        }

        /// <summary>Frames take no real time here, so a request is waited for where the game first looks at it: runs repeat.</summary>
        public bool isDone { get { Wait(); return true; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { Wait(); return m_error; } }
        public byte[] bytes { get { Wait(); return m_bytes; } }
        public string text { get { Wait(); return Encoding.UTF8.GetString(m_bytes); } }
        public int size { get { return bytes.Length; } }
        /// <summary>
        /// Unity decodes the downloaded image into the texture, but this stub ignores the reply and
        /// always returns a new blank 2 by 2 texture.
        /// </summary>
        public Texture2D texture { get { Wait(); return new Texture2D(2, 2); } }
        public AssetBundle assetBundle
        {
            get
            {
                Wait();
                if (m_error != null) return null;
                if (m_bundle == null) m_bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };
                return m_bundle;
            }
        }
        /// <summary>
        /// Unity returns the reply's headers, but this stub always returns an empty dictionary.
        /// </summary>
        public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }
        /// <summary>
        /// This stub leaves the given texture untouched, unlike Unity, which loads the downloaded
        /// image into it.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D tex) { }
        public void Dispose() { }
        void Wait() { m_task.Wait(); }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, GameObject> m_assets = new Dictionary<string, GameObject>();
        public Object mainAsset { get { return Load(name); } }
        public Object Load(string assetName) { return Load(assetName, typeof(GameObject)); }
        public Object Load(string assetName, Type type)
        {
            GameObject g;
            if (!m_assets.TryGetValue(assetName, out g)) m_assets[assetName] = g = Engine.PlaceholderAsset(assetName);
            if (typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return g;
        }
        /// <summary>
        /// Unity checks whether the bundle holds the named asset, but this stub always answers
        /// true, because Load makes a placeholder for any name.
        /// </summary>
        public bool Contains(string assetName) { return true; }
        public void Unload(bool unloadAllLoadedObjects) { }
        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle { name = Path.GetFileNameWithoutExtension(path) } : null; }
    }
}
