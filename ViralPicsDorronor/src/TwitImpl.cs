/*
 * Signs Twitter calls with OAuth 1.0a and uses them for a PIN login and for photo tweets. An
 * instance holds an app's consumer key pair. After Authorize and then AccessToken it also holds
 * the account's token pair, which GetTwithOAuth packs for saving. The static members build a
 * short-lived instance from a saved TwitOAuthInfo through ForAccount. Every call goes through
 * Send, which returns the body on success and null on any failure; the callers decide whether to
 * return false or throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ViralPicsDorronor
{
    /// <summary>
    /// Twitter through OAuth 1.0a (HMAC-SHA1): the PIN login, credential checks and photo tweets.
    /// The setting VIRALPICS_TWITTER_URL points it at another server than Twitter's.
    /// </summary>
    public class TwitImpl
    {
        /// <summary>
        /// One client is reused by every instance; a timeout raises an exception, which Send turns
        /// into null.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        static string ApiUrl { get { return Globals.Setting("VIRALPICS_TWITTER_URL", "https://api.twitter.com"); } }
        /// <summary>
        /// The same setting overrides both hosts, so a replacement server must answer both the API
        /// and the upload paths.
        /// </summary>
        static string UploadUrl { get { return Globals.Setting("VIRALPICS_TWITTER_URL", "https://upload.twitter.com"); } }

        readonly string consumerKey;
        readonly string consumerSecret;
        /// <summary>
        /// Holds the request token after Authorize and the account's access token after
        /// AccessToken; Send adds oauth_token whenever this is set.
        /// </summary>
        string token;
        string tokenSecret;
        string userID;
        string screenName;

        public TwitImpl(string consumerKey, string consumerSecret)
        {
            this.consumerKey = consumerKey;
            this.consumerSecret = consumerSecret;
        }

        /// <summary>
        /// Gets a request token and opens the page where the user authorizes the app and is shown
        /// a PIN; false when the token is refused.
        /// </summary>
        public bool Authorize()
        {
            // The oob callback asks for the PIN flow. No token is held yet, so the signing key is
            // the encoded consumer secret followed by "&" and nothing else.
            var answer = Send(HttpMethod.Post, ApiUrl + "/oauth/request_token", new Dictionary<string, string> { { "oauth_callback", "oob" } }, null);
            if (answer == null)
                return false;

            var values = HttpUtility.ParseQueryString(answer);
            token = values["oauth_token"];
            tokenSecret = values["oauth_token_secret"];
            if (string.IsNullOrEmpty(token))
                return false;

            try
            {
                Process.Start(ApiUrl + "/oauth/authorize?oauth_token=" + Encode(token));
            }
            catch (Exception)
            {
                // No browser here: the user opens the page by hand.
            }
            return true;
        }

        /// <summary>Trades the PIN for the account's access token pair.</summary>
        public bool AccessToken(string pin)
        {
            // The verifier starts with oauth_, so it goes into the header. The request is signed
            // with the request token from Authorize, so Authorize must come first on this
            // instance.
            var answer = Send(HttpMethod.Post, ApiUrl + "/oauth/access_token", new Dictionary<string, string> { { "oauth_verifier", pin } }, null);
            if (answer == null)
                return false;

            var values = HttpUtility.ParseQueryString(answer);
            // Checking before assigning keeps the request token when the exchange fails.
            if (string.IsNullOrEmpty(values["oauth_token"]))
                return false;
            token = values["oauth_token"];
            tokenSecret = values["oauth_token_secret"];
            userID = values["user_id"];
            screenName = values["screen_name"];
            return true;
        }

        public TwitOAuthInfo GetTwithOAuth()
        {
            return new TwitOAuthInfo
            {
                ConsumerKey = consumerKey,
                ConsumerSecret = consumerSecret,
                AccessToken = token,
                AccessSecret = tokenSecret,
                UserID = userID,
                ScreenName = screenName,
                CreateDate = DateTime.Now,
                IsActive = true
            };
        }

        public static bool Verify_Credentials(TwitOAuthInfo info)
        {
            var twit = ForAccount(info);
            string answer = twit.Send(HttpMethod.Get, ApiUrl + "/1.1/account/verify_credentials.json", new Dictionary<string, string>(), null);
            // A valid token for some other account also counts as false, because the answer's
            // id_str must equal the saved UserID.
            return answer != null && (string)JObject.Parse(answer)["id_str"] == info.UserID;
        }

        /// <summary>Uploads the image and tweets it with the text; returns the tweet's id.</summary>
        public static string PostPhoto(TwitOAuthInfo info, byte[] image, string status)
        {
            var twit = ForAccount(info);
            var media = new MultipartFormDataContent();
            media.Add(new ByteArrayContent(image), "media", "photo.jpg");
            // The multipart body is left out of the signature; only the oauth parameters are
            // signed.
            string uploaded = twit.Send(HttpMethod.Post, UploadUrl + "/1.1/media/upload.json", new Dictionary<string, string>(), media);
            if (uploaded == null)
                throw new Exception("Twitter refused the photo upload.");

            // status and media_ids are signed and sent as the form body.
            string tweet = twit.Send(HttpMethod.Post, ApiUrl + "/1.1/statuses/update.json", new Dictionary<string, string>
                {
                    { "status", status ?? "" },
                    { "media_ids", (string)JObject.Parse(uploaded)["media_id_string"] }
                }, null);
            if (tweet == null)
                throw new Exception("Twitter refused the tweet.");
            return (string)JObject.Parse(tweet)["id_str"];
        }

        static TwitImpl ForAccount(TwitOAuthInfo info)
        {
            // The object initializer can set the private token fields because it runs inside the
            // class.
            return new TwitImpl(info.ConsumerKey, info.ConsumerSecret) { token = info.AccessToken, tokenSecret = info.AccessSecret };
        }

        /// <summary>
        /// Sends a signed request. Parameters not named oauth_* go in the form body of a POST or
        /// the query of a GET; a multipart body is not signed. Null when the answer is an error.
        /// </summary>
        string Send(HttpMethod method, string url, Dictionary<string, string> parameters, HttpContent multipart)
        {
            // Ordinal sorting fixes the order of the header parameters; the nonce is new for each
            // request, and the timestamp counts whole seconds since 1970-01-01 UTC.
            var oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                { "oauth_consumer_key", consumerKey },
                { "oauth_nonce", Guid.NewGuid().ToString("N") },
                { "oauth_signature_method", "HMAC-SHA1" },
                { "oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
                { "oauth_version", "1.0" }
            };
            if (!string.IsNullOrEmpty(token))
                oauth.Add("oauth_token", token);
            var data = new Dictionary<string, string>();
            foreach (var p in parameters)
            {
                // Caller parameters named oauth_ go into the header and the signature; the rest go
                // into the body or the query, and into the signature as well.
                if (p.Key.StartsWith("oauth_")) oauth[p.Key] = p.Value; else data[p.Key] = p.Value;
            }

            // Each pair is encoded as key=value, and the pairs are sorted as whole strings,
            // ordinal.
            var signed = oauth.Concat(data).Select(p => Encode(p.Key) + "=" + Encode(p.Value)).OrderBy(s => s, StringComparer.Ordinal);
            // The URL must come without a query, because GET data is appended only after signing.
            string baseString = method.Method + "&" + Encode(url) + "&" + Encode(string.Join("&", signed));
            // The key is the encoded consumer secret, then "&", then the encoded token secret;
            // with no token secret it ends in "&".
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret))))
            {
                // The signature is added only after hashing, so it is not part of its own base
                // string.
                oauth.Add("oauth_signature", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))));
            }

            string query = string.Join("&", data.Select(p => Encode(p.Key) + "=" + Encode(p.Value)));
            var request = new HttpRequestMessage(method, method == HttpMethod.Get && query.Length > 0 ? url + "?" + query : url);
            if (method == HttpMethod.Post)
                request.Content = multipart ?? new StringContent(query, Encoding.UTF8, "application/x-www-form-urlencoded");
            request.Headers.TryAddWithoutValidation("Authorization", "OAuth " + string.Join(", ", oauth.Select(p => Encode(p.Key) + "=\"" + Encode(p.Value) + "\"")));

            try
            {
                using (HttpResponseMessage response = client.SendAsync(request).Result)
                {
                    // Any non-success status gives null, as thrown exceptions do below.
                    return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().Result : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>RFC 3986 percent-encoding, as OAuth 1.0a asks.</summary>
        static string Encode(string value)
        {
            var sb = new StringBuilder();
            // Works on UTF-8 bytes, so "é" becomes "%C3%A9" and a space becomes "%20". Bytes of
            // 128 and up never match the kept characters, so they are always escaped.
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? ""))
            {
                char c = (char)b;
                // Only the unreserved characters stay as they are; everything else becomes %XX in
                // upper-case hex.
                if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
                    sb.Append(c);
                else
                    sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
