using System;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace ViralPicsDorronor
{
    /// <summary>
    /// Asks the update service (setting VIRALPICS_UPDATE_URL) for the newest version of the
    /// program and offers it when it is newer than the one running.
    /// </summary>
    public class Updater
    {
        readonly string exeName;

        public Updater(string exeName)
        {
            this.exeName = exeName.TrimStart('/', '\\');
        }

        public void CheckUpdate()
        {
            try
            {
                string url = Globals.Setting("VIRALPICS_UPDATE_URL", "https://valtevia.example/update") + "?app=" + Uri.EscapeDataString(exeName);
                JObject answer;
                using (var client = new WebClient())
                {
                    answer = JObject.Parse(client.DownloadString(url));
                }

                Version newest = new Version((string)answer["version"]);
                Version running = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version;
                if (newest <= running)
                    return;

                if (MessageBox.Show("A new version " + newest + " of " + Globals.APP_NAME + " is available (you have " + running + ").\r\n\r\nDo you want to download it now?",
                    "Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    Process.Start((string)answer["url"]);
                }
            }
            catch (Exception)
            {
                // No answer from the update service: try again at the next start.
            }
        }
    }
}
