/*
 * Downloads a JSON update manifest and compares its latest version against AppVersion. When the
 * manifest is newer, it switches to the UI thread to mark the main form's version label and show a
 * confirm dialog that can launch the updater. Any exception during the fetch, parse or UI work is
 * caught, and the check simply ends.
 */
using Newtonsoft.Json;
using SharpBrowser;
using System.Net.Http;

namespace WebAutomationHelper;

public static class UpdateChecker
{
    // 清单地址可在 Data\Config.ini 的 [update] manifesturl 中改写
    static string ManifestUrl
    {
        get
        {
            var url = 网页自动化助手.Tool.IniConfig.IniReadValue("update", "manifesturl");
            // A missing or blank ini value falls back to the built-in URL. The ini file is read
            // again on each access, including when the updater is launched.
            return string.IsNullOrWhiteSpace(url) ? "http://updates.example/Data/myscriptdata/soft/update-manifest.json" : url;
        }
    }

    public static async Task CheckForUpdateAsync(SharpBrowser.MainForm mainForm)
    {
        try
        {
            // A request that passes 10 seconds throws and lands in the empty catch.
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            var json = await http.GetStringAsync(ManifestUrl);
            var manifest = JsonConvert.DeserializeObject<UpdateManifest>(json);
            if (manifest == null) return;

            if (!AppVersion.HasUpdate(manifest.LatestVersion)) return;

            // Invoke runs the label and dialog work on the form's thread and waits until it
            // finishes.
            mainForm.Invoke(new Action(() =>
            {
                mainForm.VersionLabel.Text = $"{AppVersion.Display} ⚠️ 发现新版本 v{manifest.LatestVersion}，点击升级";
                mainForm.VersionLabel.ForeColor = Color.OrangeRed;

                void 提示升级()
                {
                    using var dlg = new UpdateConfirmDialog(manifest.LatestVersion, manifest.UpdateRequired);
                    if (dlg.ShowDialog(mainForm) == DialogResult.OK)
                    {
                        mainForm.LaunchUpdater(ManifestUrl);
                    }
                }
                // 稍后再说之后，点击版本栏再次提示升级
                mainForm.VersionLabel.Click += (s, e) => 提示升级();
                // Shows the prompt once right away. Each run of this method that finds an update
                // adds another Click handler to the label.
                提示升级();
            }));
        }
        catch { }
    }

    /// <summary>
    /// Maps the manifest's JSON keys. A missing latestVersion stays an empty string, and a missing
    /// updateRequired stays false.
    /// </summary>
    private class UpdateManifest
    {
        [JsonProperty("latestVersion")]
        public string LatestVersion { get; set; } = "";
        [JsonProperty("updateRequired")]
        public bool UpdateRequired { get; set; }
    }
}
