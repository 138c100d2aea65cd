using System;
using System.Net.Http;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ViralPicsDorronor
{
    /// <summary>
    /// Facebook's Graph API: app and token checks, login, the account's pages and photo posts.
    /// The setting VIRALPICS_GRAPH_URL points it at another server than Facebook's.
    /// </summary>
    public static class FBImpl
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        static string GraphUrl { get { return Globals.Setting("VIRALPICS_GRAPH_URL", "https://graph.facebook.com"); } }
        static string WebUrl { get { return Globals.Setting("VIRALPICS_GRAPH_URL", "https://www.facebook.com"); } }
        static string RedirectUrl { get { return WebUrl + "/connect/login_success.html"; } }

        /// <summary>An error answered by the Graph API; IsTokenError when the token was refused.</summary>
        public class GraphException : Exception
        {
            public bool IsTokenError { get; private set; }

            public GraphException(string message, bool isTokenError) : base(message)
            {
                IsTokenError = isTokenError;
            }
        }

        static JObject Send(HttpRequestMessage request)
        {
            using (HttpResponseMessage response = client.SendAsync(request).Result)
            {
                JObject json = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                JToken error = json["error"];
                if (!response.IsSuccessStatusCode || error != null)
                {
                    throw new GraphException((string)error?["message"] ?? response.ReasonPhrase,
                        (string)error?["type"] == "OAuthException");
                }
                return json;
            }
        }

        static JObject Get(string pathAndQuery)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, GraphUrl + pathAndQuery));
        }

        static string Enc(string value)
        {
            return HttpUtility.UrlEncode(value ?? "");
        }

        public static bool IsAppValid(string appId, string appSecret)
        {
            try
            {
                return Get("/oauth/access_token?grant_type=client_credentials&client_id=" + Enc(appId) + "&client_secret=" + Enc(appSecret))["access_token"] != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsTokenValid(string token)
        {
            try
            {
                return !string.IsNullOrEmpty(token) && Get("/me?access_token=" + Enc(token))["id"] != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Exchanges a user token for a long-lived one; null when refused.</summary>
        public static string GetLongLivedToken(string appId, string appSecret, string token)
        {
            try
            {
                return (string)Get("/oauth/access_token?grant_type=fb_exchange_token&client_id=" + Enc(appId) + "&client_secret=" + Enc(appSecret) + "&fb_exchange_token=" + Enc(token))["access_token"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The login page that gives the user a code for the app.</summary>
        public static string GetLoginUrl(string appId)
        {
            return WebUrl + "/dialog/oauth?response_type=code&scope=manage_pages,publish_pages&client_id=" + Enc(appId) + "&redirect_uri=" + Enc(RedirectUrl);
        }

        /// <summary>Exchanges the login code for the user's token; null when refused.</summary>
        public static string GetAccessToken(string appId, string appSecret, string code)
        {
            try
            {
                return (string)Get("/oauth/access_token?client_id=" + Enc(appId) + "&client_secret=" + Enc(appSecret) + "&redirect_uri=" + Enc(RedirectUrl) + "&code=" + Enc(code))["access_token"];
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The user's id and name.</summary>
        public static JObject GetAccount(string token)
        {
            return Get("/me?fields=id,name&access_token=" + Enc(token));
        }

        /// <summary>The pages the user manages: id, name and the page's own access_token.</summary>
        public static JArray GetPages(string token)
        {
            return (JArray)Get("/me/accounts?access_token=" + Enc(token))["data"];
        }

        /// <summary>Uploads a photo to the page and returns its id; unpublished when asked.</summary>
        public static string PostPhoto(string pageId, string pageToken, byte[] image, string caption, bool unpublished)
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent(pageToken), "access_token");
            form.Add(new StringContent(caption ?? ""), "caption");
            form.Add(new StringContent(unpublished ? "false" : "true"), "published");
            form.Add(new ByteArrayContent(image), "source", "photo.jpg");
            var request = new HttpRequestMessage(HttpMethod.Post, GraphUrl + "/" + pageId + "/photos") { Content = form };
            return (string)Send(request)["id"];
        }
    }
}
