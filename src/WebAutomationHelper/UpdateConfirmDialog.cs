/*
 * Builds a fixed-size update prompt from Sunny.UI controls. It shows the offered version, a
 * message chosen by whether an update is required, and the running version from
 * AppVersion.Display. InitUI creates and adds every control once, from the constructor. Both
 * buttons set the form's DialogResult and close it. A caller reads OK as upgrade now and Cancel as
 * later, and Enter and Escape map to the same two buttons.
 */
using Sunny.UI;

namespace WebAutomationHelper
{
    public class UpdateConfirmDialog : UIForm
    {
        public UpdateConfirmDialog(string latestVersion, bool updateRequired)
        {
            InitUI(latestVersion, updateRequired);
        }
        private void InitUI(string latestVersion, bool updateRequired)
        {
            Text = "发现新版本";
            // Every control below is placed at absolute coordinates inside this 480 by 300 area;
            // the fixed border and missing maximize box keep the form from resizing, so those
            // positions stay valid.
            Size = new System.Drawing.Size(480, 300);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            // CenterParent centers the dialog over its owner when it is shown modally with an
            // owner.
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ShowTitle = true;
            TitleFont = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold);

            UISymbolLabel symKettle = new()
            {
                Symbol = 361453,
                SymbolSize = 48,
                ForeColor = System.Drawing.Color.FromArgb(80, 160, 255),
                Size = new System.Drawing.Size(64, 64),
                Location = new System.Drawing.Point(24, 60),
                Text = ""
            };

            // latestVersion is appended as given with no check; a null value produces just the
            // prefix text, since string concatenation treats null as empty.
            UILabel lblTitle = new()
            {
                Text = "发现新版本  v" + latestVersion,
                Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Bold),
                ForeColor = System.Drawing.Color.FromArgb(40, 40, 40),
                Location = new System.Drawing.Point(100, 65),
                Size = new System.Drawing.Size(340, 36),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };

            // updateRequired only switches this message; the buttons and the results they return
            // are the same in both cases.
            UILabel lblDesc = new()
            {
                Text = updateRequired
                    ? "当前版本较旧，建议立即升级以获得最新功能和修复。"
                    : "新版本已就绪，升级后可获得最新功能和优化体验。",
                Font = new System.Drawing.Font("微软雅黑", 10F),
                ForeColor = System.Drawing.Color.FromArgb(100, 100, 100),
                Location = new System.Drawing.Point(100, 108),
                Size = new System.Drawing.Size(340, 40),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };

            UILabel lblCurrentVersion = new()
            {
                Text = "当前版本：" + AppVersion.Display,
                Font = new System.Drawing.Font("微软雅黑", 9F),
                ForeColor = System.Drawing.Color.FromArgb(150, 150, 150),
                Location = new System.Drawing.Point(100, 148),
                Size = new System.Drawing.Size(340, 24),
                TextAlign = System.Drawing.ContentAlignment.MiddleLeft
            };

            // The separator sits at y 195, below the text block ending at 172 (148 plus 24) and
            // above the buttons starting at 222.
            UILine lineSep = new()
            {
                Location = new System.Drawing.Point(0, 195),
                Size = new System.Drawing.Size(480, 2)
            };

            // This button spans x 100 to 230 and the skip button starts at 250, leaving a 20 pixel
            // gap between them.
            UIButton btnUpdate = new()
            {
                Text = "立即升级", Font = new System.Drawing.Font("微软雅黑", 10F),
                Size = new System.Drawing.Size(130, 38),
                Location = new System.Drawing.Point(100, 222),
                DialogResult = System.Windows.Forms.DialogResult.OK,
                FillColor = System.Drawing.Color.FromArgb(80, 160, 255),
                RectColor = System.Drawing.Color.FromArgb(80, 160, 255),
                ForeColor = System.Drawing.Color.White
            };
            btnUpdate.Radius = 4;
            // Setting the form's DialogResult and then calling Close also ends the form when it
            // was opened with Show rather than ShowDialog, where the button's DialogResult
            // property alone would not close it.
            btnUpdate.Click += (s, e) => { DialogResult = System.Windows.Forms.DialogResult.OK; Close(); };
            Controls.Add(symKettle);
            Controls.Add(lblTitle);
            Controls.Add(lblDesc);
            Controls.Add(lblCurrentVersion);
            Controls.Add(lineSep);
            Controls.Add(btnUpdate);
            // Pressing Enter clicks this button, so it returns OK.
            AcceptButton = btnUpdate;

            UIButton btnSkip = new()
            {
                Text = "稍后再说", Font = new System.Drawing.Font("微软雅黑", 10F),
                Size = new System.Drawing.Size(130, 38),
                Location = new System.Drawing.Point(250, 222),
                DialogResult = System.Windows.Forms.DialogResult.Cancel,
                FillColor = System.Drawing.Color.FromArgb(240, 240, 240),
                RectColor = System.Drawing.Color.FromArgb(200, 200, 200),
                ForeColor = System.Drawing.Color.FromArgb(80, 80, 80)
            };
            btnSkip.Radius = 4;
            btnSkip.Click += (s, e) => { DialogResult = System.Windows.Forms.DialogResult.Cancel; Close(); };
            Controls.Add(btnSkip);
            // Pressing Escape clicks the skip button, so a keyboard dismissal returns Cancel, the
            // same result as clicking it.
            CancelButton = btnSkip;
        }
    }
}
