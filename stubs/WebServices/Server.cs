// Stand-in for the web services ViralPics talks to: Facebook's Graph API (with its login page),
// Twitter's API (OAuth 1.0a, with its PIN page), the update service and Flickr's photo host (the
// Flickr stand-in's catalog images), in one small HTTP server on 127.0.0.1. Apps, users and pages
// come from a data file (webservices.json); the long-lived tokens it issues are kept in tokens.json
// in the posted folder, login codes and request tokens in memory; what is posted is kept on disk.
// Not the real services: only what ViralPics calls.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebServices
{
    public class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly JObject data;
        readonly string postedDir;
        /// <summary>Facebook tokens and codes: value = kind|appId|userId|pageId.</summary>
        readonly ConcurrentDictionary<string, string> fbTokens = new ConcurrentDictionary<string, string>();
        /// <summary>Twitter tokens: value = kind|consumerKey|secret|userId|pin.</summary>
        readonly ConcurrentDictionary<string, string[]> twTokens = new ConcurrentDictionary<string, string[]>();
        readonly string tokensFile;
        int nextId = 1000;

        public string BaseUrl { get; private set; }
        /// <summary>The newest Twitter request token, as a browser would be sent to it.</summary>
        public string LastRequestToken { get; private set; }

        public Server(string dataFile, string postedDir, int port)
        {
            data = JObject.Parse(File.ReadAllText(dataFile));
            this.postedDir = postedDir;
            tokensFile = Path.Combine(postedDir, "tokens.json");
            if (File.Exists(tokensFile))
            {
                JObject saved = JObject.Parse(File.ReadAllText(tokensFile));
                fbTokens = saved["facebook"].ToObject<ConcurrentDictionary<string, string>>();
                twTokens = saved["twitter"].ToObject<ConcurrentDictionary<string, string[]>>();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public static void Main(string[] args)
        {
            string here = AppDomain.CurrentDomain.BaseDirectory;
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            var server = new Server(args.Length > 1 ? args[1] : Path.Combine(here, "webservices.json"),
                args.Length > 2 ? args[2] : Path.Combine(here, "posted"), port);
            server.Start();
            Console.WriteLine("Web services stand-in on " + server.BaseUrl);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public void Dispose()
        {
            listener.Close();
        }

        void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return;
            }

            int status = 200;
            string type = "application/json";
            byte[] bytes;
            try
            {
                Match photo = Regex.Match(context.Request.Url.AbsolutePath, "^/[^/]+/([^/_]+)_[^/_]+_[a-z]\\.jpg$");
                bytes = photo.Success ? FlickrImage(photo.Groups[1].Value, ref status, ref type) : Encoding.UTF8.GetBytes(Handle(context.Request, ref status, ref type));
            }
            catch (Exception ex)
            {
                status = 500;
                bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { error = new { message = ex.Message, type = "ServerError" } }));
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = type.StartsWith("image/") ? type : type + "; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The catalog image of a Flickr photo id, in any size.</summary>
        static byte[] FlickrImage(string id, ref int status, ref string type)
        {
            string catalog = FlickrNet.Flickr.CatalogPath;
            string[] row = File.ReadLines(catalog).Skip(1).Select(l => l.Split('\t')).FirstOrDefault(c => c.Length >= 10 && c[0] == id);
            if (row == null)
            {
                status = 404;
                type = "text/plain";
                return Encoding.UTF8.GetBytes("Photo not found");
            }
            // The catalog file is sent as image/png whatever it holds and whatever size letter the
            // URL asks for, while Flickr's photo host serves JPEGs scaled to each size.
            type = "image/png";
            return File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(catalog)), row[9]));
        }

        string Handle(HttpListenerRequest request, ref int status, ref string type)
        {
            string path = request.Url.AbsolutePath;
            NameValueCollection query = request.QueryString;
            byte[] raw;
            using (var ms = new MemoryStream()) { request.InputStream.CopyTo(ms); raw = ms.ToArray(); }
            bool multipart = (request.ContentType ?? "").StartsWith("multipart/form-data");
            Dictionary<string, byte[]> parts = multipart ? ReadMultipart(raw, request.ContentType) : new Dictionary<string, byte[]>();
            NameValueCollection form = !multipart && request.HttpMethod == "POST" ? HttpUtility.ParseQueryString(Encoding.UTF8.GetString(raw)) : new NameValueCollection();

            if (path == "/update")
                return JsonConvert.SerializeObject(data["update"]);
            if (path.StartsWith("/oauth/") && request.Headers["Authorization"] != null || path == "/oauth/authorize" || path.StartsWith("/1.1/"))
                return Twitter(request, path, query, form, parts, ref status, ref type);
            return Facebook(request, path, query, parts, ref status, ref type);
        }

        #region Facebook

        string Facebook(HttpListenerRequest request, string path, NameValueCollection query, Dictionary<string, byte[]> parts, ref int status, ref string type)
        {
            if (path == "/dialog/oauth")
            {
                type = "text/html";
                if (FbApp(query["client_id"]) == null)
                {
                    status = 400;
                    return "<html><body><p>Invalid App ID: " + HttpUtility.HtmlEncode(query["client_id"]) + "</p></body></html>";
                }
                // No sign-in or consent page is shown: the code goes to the data file's session
                // user and appears in the page, where Facebook redirects to the redirect_uri with
                // it.
                string code = Issue("code", query["client_id"], (string)data["facebook"]["session"], "");
                return "<html><head><title>Success</title></head><body><p>Copy this code into ViralPics:</p><p id='code'>" + code + "</p></body></html>";
            }

            if (path == "/oauth/access_token")
            {
                JToken app = FbApp(query["client_id"]);
                if (app == null || (string)app["secret"] != query["client_secret"])
                    return FbError(ref status, "Error validating client secret.");
                if (query["grant_type"] == "client_credentials")
                    return Token(Issue("app", query["client_id"], "", ""));

                string given = query["grant_type"] == "fb_exchange_token" ? query["fb_exchange_token"] : query["code"];
                string[] t = Lookup(given);
                bool wanted = query["grant_type"] == "fb_exchange_token" ? t != null && t[0] == "user" : t != null && t[0] == "code";
                if (!wanted || t[1] != query["client_id"])
                    return FbError(ref status, "Invalid verification code or token.");
                if (t[0] == "code")
                    fbTokens.TryRemove(given, out _);
                // Tokens issued here never expire, and an exchanged token is just another user
                // token, while Facebook's user tokens expire.
                return Token(Issue("user", t[1], t[2], ""));
            }

            string[] token = Lookup(query["access_token"] ?? Text(parts, "access_token"));
            if (token == null || token[0] == "code")
                return FbError(ref status, "Invalid OAuth access token.");

            if (path == "/me" && token[0] == "user")
            {
                JToken user = FbUser(token[2]);
                return JsonConvert.SerializeObject(new { id = (string)user["id"], name = (string)user["name"] });
            }
            if (path == "/me/accounts" && token[0] == "user")
            {
                var pages = FbUser(token[2])["pages"].Select(p => new { id = (string)p["id"], name = (string)p["name"], access_token = Issue("page", token[1], token[2], (string)p["id"]) });
                return JsonConvert.SerializeObject(new { data = pages });
            }

            Match photos = Regex.Match(path, "^/([^/]+)/photos$");
            if (photos.Success && request.HttpMethod == "POST")
            {
                if (token[0] != "page" || token[3] != photos.Groups[1].Value)
                    return FbError(ref status, "The page access token is not valid for this page.");
                // Only an uploaded source part is taken, while the Graph API also posts a photo
                // from a url parameter, which gets this error here; published=false only marks the
                // stored text.
                if (!parts.ContainsKey("source"))
                    return FbError(ref status, "(#324) Requires upload file", "GraphMethodException");
                string id = Keep("facebook/" + token[3], parts["source"], Text(parts, "caption") + (Text(parts, "published") == "false" ? "\n[unpublished]" : ""));
                return JsonConvert.SerializeObject(new { id = id, post_id = token[3] + "_" + id });
            }

            status = 404;
            return JsonConvert.SerializeObject(new { error = new { message = "Unknown path " + path, type = "GraphMethodException" } });
        }

        JToken FbApp(string id)
        {
            return data["facebook"]["apps"].FirstOrDefault(a => (string)a["id"] == id);
        }

        JToken FbUser(string id)
        {
            return data["facebook"]["users"].First(u => (string)u["id"] == id);
        }

        string Issue(string kind, string appId, string userId, string pageId)
        {
            string token = kind.ToUpperInvariant() + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            fbTokens[token] = string.Join("|", kind, appId, userId, pageId);
            if (kind != "code")
                SaveTokens();
            return token;
        }

        string[] Lookup(string token)
        {
            string value;
            return token != null && fbTokens.TryGetValue(token, out value) ? value.Split('|') : null;
        }

        /// <summary>Writes the long-lived tokens (not login codes or request tokens) to tokens.json.</summary>
        void SaveTokens()
        {
            lock (fbTokens)
            {
                Directory.CreateDirectory(postedDir);
                File.WriteAllText(tokensFile, JsonConvert.SerializeObject(new
                {
                    facebook = fbTokens.Where(t => !t.Value.StartsWith("code|")).ToDictionary(t => t.Key, t => t.Value),
                    twitter = twTokens.Where(t => t.Value[0] == "access").ToDictionary(t => t.Key, t => t.Value)
                }));
            }
        }

        static string Token(string token)
        {
            return JsonConvert.SerializeObject(new { access_token = token, token_type = "bearer" });
        }

        /// <summary>
        /// Every error carries code 190, including the (#324) upload error, which the Graph API
        /// reports with code 324.
        /// </summary>
        static string FbError(ref int status, string message, string type = "OAuthException")
        {
            status = 400;
            return JsonConvert.SerializeObject(new { error = new { message = message, type = type, code = 190 } });
        }

        #endregion

        #region Twitter

        string Twitter(HttpListenerRequest request, string path, NameValueCollection query, NameValueCollection form, Dictionary<string, byte[]> parts, ref int status, ref string type)
        {
            if (path == "/oauth/authorize")
            {
                type = "text/html";
                string[] pending;
                if (!twTokens.TryGetValue(query["oauth_token"] ?? "", out pending) || pending[0] != "request")
                {
                    status = 400;
                    return "<html><body><p>This request token is not valid.</p></body></html>";
                }
                // No sign-in is asked: the data file's session user is bound to the request token,
                // where Twitter asks the user to sign in and approve the app.
                pending[3] = (string)data["twitter"]["session"];
                return "<html><head><title>Authorized</title></head><body><p>Enter this PIN in ViralPics:</p><p id='pin'>" + pending[4] + "</p></body></html>";
            }

            type = "text/plain";
            var oauth = ReadOAuthHeader(request.Headers["Authorization"]);
            JToken app = data["twitter"]["apps"].FirstOrDefault(a => (string)a["key"] == oauth["oauth_consumer_key"]);
            string[] token = null;
            if (oauth.ContainsKey("oauth_token"))
                twTokens.TryGetValue(oauth["oauth_token"], out token);
            if (app == null || (oauth.ContainsKey("oauth_token") && (token == null || token[1] != (string)app["key"]))
                || !SignatureIsValid(request, oauth, query, form, (string)app["secret"], token == null ? "" : token[2]))
            {
                status = 401;
                return "{\"errors\":[{\"code\":32,\"message\":\"Could not authenticate you.\"}]}";
            }

            if (path == "/oauth/request_token")
            {
                string t = Guid.NewGuid().ToString("N"), secret = Guid.NewGuid().ToString("N");
                twTokens[t] = new[] { "request", (string)app["key"], secret, "", new Random().Next(1000000, 9999999).ToString() };
                LastRequestToken = t;
                return "oauth_token=" + t + "&oauth_token_secret=" + secret + "&oauth_callback_confirmed=true";
            }
            if (path == "/oauth/access_token")
            {
                if (token == null || token[0] != "request" || token[3] == "" || token[4] != oauth["oauth_verifier"])
                {
                    status = 401;
                    return "Invalid oauth_verifier parameter";
                }
                twTokens.TryRemove(oauth["oauth_token"], out _);
                string t = token[3] + "-" + Guid.NewGuid().ToString("N"), secret = Guid.NewGuid().ToString("N");
                twTokens[t] = new[] { "access", token[1], secret, token[3], "" };
                SaveTokens();
                JToken user = data["twitter"]["users"].First(u => (string)u["id"] == token[3]);
                return "oauth_token=" + t + "&oauth_token_secret=" + secret + "&user_id=" + token[3] + "&screen_name=" + (string)user["screen_name"];
            }

            type = "application/json";
            if (token == null || token[0] != "access")
            {
                status = 401;
                return "{\"errors\":[{\"code\":89,\"message\":\"Invalid or expired token.\"}]}";
            }
            if (path == "/1.1/account/verify_credentials.json")
            {
                JToken user = data["twitter"]["users"].First(u => (string)u["id"] == token[3]);
                // Only id_str and screen_name are returned, while Twitter's user object has many
                // more fields.
                return JsonConvert.SerializeObject(new { id_str = token[3], screen_name = (string)user["screen_name"] });
            }
            // Only a multipart media part is taken, so a base64 media_data upload, which Twitter
            // accepts, falls through to the 404 answer here.
            if (path == "/1.1/media/upload.json" && parts.ContainsKey("media"))
            {
                string id = Keep("twitter-media", parts["media"], "");
                return JsonConvert.SerializeObject(new { media_id_string = id });
            }
            if (path == "/1.1/statuses/update.json")
            {
                // media_ids is read as one stored upload id, so a text-only status or a
                // comma-separated list of ids gets the Invalid media id answer, though Twitter
                // posts both.
                string media = Path.Combine(postedDir, "twitter-media", form["media_ids"] + ".jpg");
                if (!File.Exists(media))
                {
                    status = 400;
                    return "{\"errors\":[{\"code\":324,\"message\":\"Invalid media id.\"}]}";
                }
                string id = Keep("twitter/" + token[3], File.ReadAllBytes(media), form["status"]);
                // Only id_str is returned, where Twitter answers with the whole tweet object.
                return JsonConvert.SerializeObject(new { id_str = id });
            }

            status = 404;
            return "{\"errors\":[{\"code\":34,\"message\":\"Sorry, that page does not exist.\"}]}";
        }

        static Dictionary<string, string> ReadOAuthHeader(string header)
        {
            var values = new Dictionary<string, string>();
            if (header == null || !header.StartsWith("OAuth "))
                return values;
            foreach (Match m in Regex.Matches(header.Substring(6), "([\\w%.~-]+)=\"([^\"]*)\""))
                values[Uri.UnescapeDataString(m.Groups[1].Value)] = Uri.UnescapeDataString(m.Groups[2].Value);
            return values;
        }

        /// <summary>Recomputes the request's HMAC-SHA1 signature (RFC 5849 section 3.4).</summary>
        static bool SignatureIsValid(HttpListenerRequest request, Dictionary<string, string> oauth, NameValueCollection query, NameValueCollection form, string consumerSecret, string tokenSecret)
        {
            string signature, method;
            if (!oauth.TryGetValue("oauth_signature", out signature) || !oauth.TryGetValue("oauth_signature_method", out method) || method != "HMAC-SHA1")
                return false;

            var pairs = oauth.Where(p => p.Key != "oauth_signature").Select(p => Escape(p.Key) + "=" + Escape(p.Value)).ToList();
            foreach (var collection in new[] { query, form })
                foreach (string key in collection.AllKeys.Where(k => k != null))
                    pairs.Add(Escape(key) + "=" + Escape(collection[key]));
            pairs.Sort(StringComparer.Ordinal);

            string url = request.Url.GetLeftPart(UriPartial.Path);
            string text = request.HttpMethod + "&" + Escape(url) + "&" + Escape(string.Join("&", pairs));
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Escape(consumerSecret) + "&" + Escape(tokenSecret))))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(text))) == signature;
            }
        }

        static string Escape(string value)
        {
            const string unreserved = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-._~";
            return string.Concat(Encoding.UTF8.GetBytes(value ?? "").Select(b => unreserved.IndexOf((char)b) >= 0 ? ((char)b).ToString() : "%" + b.ToString("X2")));
        }

        #endregion

        /// <summary>Keeps a posted image and its text on disk and returns the post's id.</summary>
        string Keep(string folder, byte[] image, string text)
        {
            string id = System.Threading.Interlocked.Increment(ref nextId).ToString();
            string dir = Path.Combine(postedDir, folder);
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, id + ".jpg"), image);
            File.WriteAllText(Path.Combine(dir, id + ".txt"), text ?? "");
            return id;
        }

        static string Text(Dictionary<string, byte[]> parts, string name)
        {
            byte[] value;
            return parts.TryGetValue(name, out value) ? Encoding.UTF8.GetString(value) : null;
        }

        static Dictionary<string, byte[]> ReadMultipart(byte[] body, string contentType)
        {
            var latin1 = Encoding.GetEncoding(28591);
            string boundary = "--" + Regex.Match(contentType, "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            var parts = new Dictionary<string, byte[]>();
            foreach (string part in latin1.GetString(body).Split(new[] { boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = Regex.Match(part, ";\\s*name=\"?([^\";\r\n]+)\"?");
                if (headerEnd < 0 || !name.Success || name.Index > headerEnd)
                    continue;
                string content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n"))
                    content = content.Substring(0, content.Length - 2);
                parts[name.Groups[1].Value] = latin1.GetBytes(content);
            }
            return parts;
        }
    }
}
