using Newtonsoft.Json;
using SharpBrowser;
using System.Net.Http;

namespace WebAutomationHelper;

public static class UpdateChecker
{
    const string ManifestUrl = "http://updates.example/Data/myscriptdata/soft/update-manifest.json";

    public static async Task CheckForUpdateAsync(SharpBrowser.MainForm mainForm)
    {
        try
        {
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            var json = await http.GetStringAsync(ManifestUrl);
            var manifest = JsonConvert.DeserializeObject<UpdateManifest>(json);
            if (manifest == null) return;

            if (!AppVersion.HasUpdate(manifest.LatestVersion)) return;

            mainForm.Invoke(() =>
            {
                mainForm.VersionLabel.Text = $"{AppVersion.Display} ⚠️ 发现新版本 v{manifest.LatestVersion}，点击升级";
                mainForm.VersionLabel.ForeColor = Color.OrangeRed;

                using var dlg = new UpdateConfirmDialog(manifest.LatestVersion, manifest.UpdateRequired);
                if (dlg.ShowDialog(mainForm) == DialogResult.OK)
                {
                    mainForm.LaunchUpdater(ManifestUrl);
                }
            });
        }
        catch { }
    }

    private class UpdateManifest
    {
        [JsonProperty("latestVersion")]
        public string LatestVersion { get; set; } = "";
        [JsonProperty("updateRequired")]
        public bool UpdateRequired { get; set; }
    }
}
