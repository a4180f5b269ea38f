// Stand-in for the game's server: the HTTP game server (the PHP pages that Page_Login and
// ServerManager post forms to) and the patch server (version.html, PatchList.txt, download/ that
// DownLoadAssetBudle reads). It listens on http://127.0.0.1:port/, keeps its own state (members,
// heroes, mail, friends, missions) in memory and saves it after every request to
// stateDir/gameserver_state.json, and answers the JSON keys and result codes the callers read.
// Result codes: "1" ok, "0" session expired (the game does a lite login), "-11" error with "err"
// text, "-12" not enough points, "-14" not enough mana, "-201" server check with "msg", "-999"
// maintenance (login.php only). Every value is sent as a string, as the game reads it with
// ToString() and CMFunction.GetJsonStringToInt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
	/// <summary>The whole saved state of the stand-in.</summary>
	public class State
	{
		public long m_nNextHeroSQ = 1000;
		public long m_nNextMailSQ = 1;
		public List<Member> m_listMember = new List<Member>();
		public List<Hero> m_listHero = new List<Hero>();
		public List<Mail> m_listMail = new List<Mail>();
	}

	/// <summary>The request: form fields (and query string) of one page call.</summary>
	public class Req
	{
		public string m_sPath;
		public Dictionary<string, string> m_Fields = new Dictionary<string, string>();
		public Member m_Member;

		public string Get(string key)
		{
			string v;
			return m_Fields.TryGetValue(key, out v) && v != null ? v.Trim() : string.Empty;
		}

		public long GetLong(string key)
		{
			long v;
			return long.TryParse(Get(key), out v) ? v : 0;
		}

		public int GetInt(string key)
		{
			int v;
			return int.TryParse(Get(key), out v) ? v : 0;
		}
	}

	public static partial class Server
	{
		/// <summary>login.php answers "-999" (maintenance) while this is set.</summary>
		public static bool Maintenance = false;
		/// <summary>After this many minutes without a login a member call answers "0".</summary>
		public static int SessionMinutes = 30;

		static HttpListener s_Listener;
		static Thread s_Thread;
		static string s_sStateDir;
		static string s_sPatchDir;
		static State s_State;
		static readonly object s_Lock = new object();
		static Random s_Random;

		delegate JsonData Page(Req req);
		static Dictionary<string, Page> s_Pages;
		/// <summary>Pages that need a logged-in member; they answer "0" when the session is old.</summary>
		static HashSet<string> s_MemberPages;

		public static State state { get { return s_State; } }

		public static void Start(int port, string stateDir)
		{
			Stop();
			// each start draws the same sequence, so a run (and each test) repeats whatever ran before it
			s_Random = new Random(7);
			s_sStateDir = stateDir;
			Directory.CreateDirectory(stateDir);
			LoadState();
			MakePatchFiles();

			s_Pages = new Dictionary<string, Page>();
			s_MemberPages = new HashSet<string>();
			AddLoginPages();
			AddHeroPages();
			AddBattlePages();
			AddShopPages();
			AddMailPages();
			lock (s_Lock)
			{
				MakeHelper();
				SaveState();
			}

			s_Listener = new HttpListener();
			s_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			s_Listener.Start();
			HttpListener listener = s_Listener;
			s_Thread = new Thread(() => Loop(listener));
			s_Thread.IsBackground = true;
			s_Thread.Start();
		}

		public static void Stop()
		{
			if (s_Listener == null)
				return;
			try { s_Listener.Stop(); s_Listener.Close(); } catch (Exception) { }
			s_Listener = null;
			if (s_Thread != null)
				s_Thread.Join(2000);
			s_Thread = null;
		}

		static void AddPage(string path, Page page, bool needMember)
		{
			s_Pages[path] = page;
			if (needMember)
				s_MemberPages.Add(path);
		}

		static void Loop(HttpListener listener)
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				try { Handle(ctx); }
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: " + e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		static void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			byte[] body;
			string contentType = "text/plain; charset=utf-8";

			if (path.StartsWith("/gs/patch/"))
			{
				body = PatchFile(path.Substring("/gs/patch/".Length));
				if (body == null)
				{
					ctx.Response.StatusCode = 404;
					ctx.Response.Close();
					return;
				}
				if (!path.EndsWith(".txt") && !path.EndsWith(".html"))
					contentType = "application/octet-stream";
			}
			else
			{
				Req req = new Req();
				req.m_sPath = path;
				ReadFields(ctx.Request, req);

				Page page;
				if (!s_Pages.TryGetValue(path, out page))
				{
					ctx.Response.StatusCode = 404;
					ctx.Response.Close();
					return;
				}

				JsonData reply;
				lock (s_Lock)
				{
					req.m_Member = FindMember(req.Get("mem_cd"));
					if (s_MemberPages.Contains(path) && req.m_Member == null)
						reply = Error("-11", "No member " + req.Get("mem_cd"));
					else if (s_MemberPages.Contains(path) && !SessionAlive(req.m_Member))
						reply = Result("0");
					else
						reply = page(req);
					SaveState();
				}
				body = Encoding.UTF8.GetBytes(reply.ToJson());
				contentType = "application/json; charset=utf-8";
			}

			// The listener drops a kept-alive connection after 15 s idle, and a request the client sends
			// on it just then fails ("An error occurred while sending the request"): each reply closes it.
			ctx.Response.KeepAlive = false;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}

		static void ReadFields(HttpListenerRequest request, Req req)
		{
			string query = request.Url.Query;
			if (query.Length > 1)
				ParseUrlEncoded(query.Substring(1), req.m_Fields);

			if (!request.HasEntityBody)
				return;
			string text;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
				text = reader.ReadToEnd();

			string ct = request.ContentType ?? string.Empty;
			int b = ct.IndexOf("boundary=");
			if (ct.StartsWith("multipart/form-data") && b >= 0)
			{
				string boundary = "--" + ct.Substring(b + 9).Trim('"');
				foreach (string part in text.Split(new string[] { boundary }, StringSplitOptions.None))
				{
					int n = part.IndexOf("name=\"");
					int end = part.IndexOf("\r\n\r\n");
					if (n < 0 || end < 0)
						continue;
					string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
					string value = part.Substring(end + 4);
					if (value.EndsWith("\r\n"))
						value = value.Substring(0, value.Length - 2);
					req.m_Fields[name] = value;
				}
			}
			else
			{
				ParseUrlEncoded(text, req.m_Fields);
			}
		}

		static void ParseUrlEncoded(string text, Dictionary<string, string> fields)
		{
			foreach (string pair in text.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				fields[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
			}
		}

		/* *******************************************************************************
		 *  State
		 * */

		static string StateFile { get { return Path.Combine(s_sStateDir, "gameserver_state.json"); } }

		static void LoadState()
		{
			s_State = null;
			if (File.Exists(StateFile))
			{
				try { s_State = JsonMapper.ToObject<State>(File.ReadAllText(StateFile)); }
				catch (Exception e) { Console.Error.WriteLine("GameServer: state not read: " + e.Message); }
			}
			if (s_State == null)
				s_State = new State();
		}

		static void SaveState()
		{
			File.WriteAllText(StateFile, JsonMapper.ToJson(s_State));
		}

		/* *******************************************************************************
		 *  Patch files
		 * */

		/// <summary>
		/// Writes the default patch files into stateDir/patch unless they are there: the
		/// versions "AppVersion : (the app's data/APPVERSION.txt, else 1.0)" and
		/// "PatchVersion : 1.1" and a patch list ("version:number;file:size:firstload" a line) whose
		/// files are served from download/.
		/// </summary>
		static void MakePatchFiles()
		{
			s_sPatchDir = Path.Combine(s_sStateDir, "patch");
			Directory.CreateDirectory(Path.Combine(s_sPatchDir, "download"));
			string version = Path.Combine(s_sPatchDir, "version.html");
			string appVersionFile = Path.Combine(AppContext.BaseDirectory, "data", "APPVERSION.txt");
			string appVersion = File.Exists(appVersionFile) ? File.ReadAllText(appVersionFile).Trim() : "1.0";
			float parsed;
			if (!float.TryParse(appVersion, out parsed))
				appVersion = "1.0";
			if (!File.Exists(version))
				File.WriteAllText(version, "AppVersion : " + appVersion + "\nPatchVersion : 1.1");
			string list = Path.Combine(s_sPatchDir, "PatchList.txt");
			List<string> lines = new List<string>();
			for (int i = 0; i < s_PatchBundles.Length; i++)
			{
				string name = (i + 1) + ";" + s_PatchBundles[i] + ".unity3d";
				lines.Add("1.1:" + name + ":0:" + (i == 0 ? "Y" : "N"));
				string file = Path.Combine(s_sPatchDir, "download", name);
				if (!File.Exists(file))
					File.WriteAllBytes(file, new byte[0]);
			}
			// no line break after the last entry: the game reads every line as an entry
			if (!File.Exists(list))
				File.WriteAllText(list, string.Join("\n", lines.ToArray()));
		}

		/// <summary>
		/// The asset bundles the patch brings, by the names the game loads them by (LoadAtlas, the
		/// heroes' atlas_nm); their contents are blank. The first is loaded at start.
		/// </summary>
		static readonly string[] s_PatchBundles = { "patch_base", "HomeBanner_Event", "Banner_CrystalGacha",
			"Banner_PointGacha", "UI_Attendance", "hero_atlas_01", "hero_atlas_02" };

		static byte[] PatchFile(string name)
		{
			name = Uri.UnescapeDataString(name);
			string root = Path.GetFullPath(s_sPatchDir) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(Path.Combine(s_sPatchDir, name));
			if (!full.StartsWith(root, StringComparison.Ordinal) || !File.Exists(full))
				return null;
			return File.ReadAllBytes(full);
		}

		/* *******************************************************************************
		 *  Helpers
		 * */

		static JsonData Obj()
		{
			JsonData d = new JsonData();
			d.SetJsonType(JsonType.Object);
			return d;
		}

		static JsonData Arr()
		{
			JsonData d = new JsonData();
			d.SetJsonType(JsonType.Array);
			return d;
		}

		static JsonData Result(string code)
		{
			JsonData d = Obj();
			d["result"] = code;
			d["err"] = string.Empty;
			d["msg"] = string.Empty;
			return d;
		}

		static JsonData Error(string code, string err)
		{
			JsonData d = Result(code);
			d["err"] = err;
			return d;
		}

		static string Now()
		{
			return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}

		static string Str(long v)
		{
			return v.ToString();
		}

		static Member FindMember(string memcd)
		{
			if (string.IsNullOrEmpty(memcd))
				return null;
			foreach (Member m in s_State.m_listMember)
				if (m.mem_cd == memcd)
					return m;
			return null;
		}

		static Member FindMemberByNick(string nick)
		{
			foreach (Member m in s_State.m_listMember)
				if (string.Equals(m.mem_nnm, nick, StringComparison.OrdinalIgnoreCase))
					return m;
			return null;
		}

		static bool SessionAlive(Member m)
		{
			if (!m.logged_in)
				return false;
			DateTime last;
			if (!DateTime.TryParse(m.login_dttm, out last))
				return false;
			return (DateTime.Now - last).TotalMinutes < SessionMinutes;
		}

		static void Touch(Member m)
		{
			m.logged_in = true;
			m.login_dttm = Now();
		}
	}
}
