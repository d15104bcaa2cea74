/*
 * Builds a fixed-size modal window that tells the user the sign-in page is open in the system
 * browser, shows the authorization URL for copying, and offers buttons to reopen the browser, go
 * back or cancel. The dialog reports outcomes only through its three callbacks: onOpenLink from
 * the reopen button or Enter, onCancel from user-driven closes, and onTimeout when a 180-second
 * countdown started on Shown runs out while the window is still visible. The dialog does not close
 * itself on timeout; what happens then is up to onTimeout.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DorvoZa.Identity;

/// <summary>
/// 提示用户已在系统浏览器打开登录页、等待本机回跳的模态窗口。
/// </summary>
public class IdentityServerLoginDialog : Form
{
    /// <summary>
    /// 初始化对话框控件与回调，并在显示后开始超时倒计时。
    /// </summary>
    /// <param name="authorizationUrl">Identity Server 授权起始 URL。</param>
    /// <param name="onOpenLink">点击「再次打开浏览器」时的回调。</param>
    /// <param name="onTimeout">连接超时回调（约 3 分钟无回跳）。</param>
    /// <param name="onCancel">用户关闭窗口或取消按钮后的回调。</param>
    public IdentityServerLoginDialog(
        string? authorizationUrl,
        Action<string?> onOpenLink,
        Action? onTimeout,
        Action? onCancel)
    {
        var form = this;
        form.Text = "DorvoZa 登录授权";
        form.ClientSize = new Size(720, 340);
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.StartPosition = FormStartPosition.CenterScreen;
        form.MaximizeBox = false;
        form.MinimizeBox = false;
        form.BackColor = Color.White;

        var heading = new Label
        {
            Text = "已在系统浏览器中打开认证站",
            Font = new Font("Microsoft JhengHei", 12F, FontStyle.Bold),
            Location = new Point(28, 26),
            Size = new Size(660, 32),
        };

        var bodyText = new Label
        {
            Text = "请在默认浏览器中使用帐号密码登录，完成授权后页面将自动返回。" +
                   "在授权页点「取消」时，页面会提示未完成授权，下次登录请直接重试本应用即可。",
            Location = new Point(28, 70),
            Size = new Size(660, 72),
            ForeColor = Color.FromArgb(70, 70, 70),
            Font = new Font("Microsoft JhengHei", 9.75F),
        };

        var linkLabel = new Label
        {
            Text = "如未自动打开，请手动访问：",
            Location = new Point(28, 150),
            Size = new Size(660, 22),
            ForeColor = Color.FromArgb(70, 70, 70),
            Font = new Font("Microsoft JhengHei", 9.75F),
        };

        // The URL box is read-only, so the user can select and copy the address but not edit it; a
        // null URL shows as empty.
        var urlBox = new TextBox
        {
            Text = authorizationUrl ?? "",
            ReadOnly = true,
            Location = new Point(28, 178),
            Size = new Size(660, 36),
            Font = new Font("Consolas", 9F),
            BackColor = Color.FromArgb(249, 249, 249),
            ForeColor = Color.FromArgb(0, 103, 192),
            BorderStyle = BorderStyle.FixedSingle,
        };

        var btnOpen = new Button
        {
            Text = "再次打开浏览器",
            BackColor = Color.FromArgb(33, 150, 243),
            ForeColor = Color.White,
            FlatStyle = FlatStyle.Flat,
            Location = new Point(28, 252),
            Size = new Size(180, 42),
            Cursor = Cursors.Hand,
            Font = new Font("Microsoft JhengHei", 9F),
        };
        btnOpen.FlatAppearance.BorderSize = 0;
        // The reopen button passes the URL the dialog was built with, which may be null.
        btnOpen.Click += (_, _) => onOpenLink?.Invoke(authorizationUrl);

        var btnClose = new Button
        {
            Text = "返回",
            BackColor = Color.FromArgb(224, 224, 224),
            ForeColor = Color.FromArgb(70, 70, 70),
            FlatStyle = FlatStyle.Flat,
            Location = new Point(220, 252),
            Size = new Size(90, 42),
            Cursor = Cursors.Hand,
            Font = new Font("Microsoft JhengHei", 10F),
        };
        btnClose.FlatAppearance.BorderSize = 0;
        // Because a coded Close() reports UserClosing, this button also reaches onCancel through
        // the FormClosing handler below.
        btnClose.Click += (_, _) => form.Close();

        var btnCancel = new Button
        {
            Text = "取消登录并关闭窗口",
            BackColor = Color.FromArgb(198, 40, 40),
            ForeColor = Color.White,
            FlatStyle = FlatStyle.Flat,
            Location = new Point(318, 252),
            Size = new Size(200, 42),
            Cursor = Cursors.Hand,
            Font = new Font("Microsoft JhengHei", 9F),
        };
        btnCancel.FlatAppearance.BorderSize = 0;
        var cancelRaised = false;
        btnCancel.Click += (_, _) =>
        {
            // Close() from code still reports UserClosing, so the flag keeps FormClosing from
            // raising onCancel and it runs once, from the next line.
            cancelRaised = true;
            form.Close();
            onCancel?.Invoke();
        };

        // A user-initiated close, such as the title-bar X or Alt+F4, raises onCancel here;
        // the cancel button raises it itself and is not called again.
        form.FormClosing += (_, e) =>
        {
            if (e.CloseReason == CloseReason.UserClosing && !cancelRaised)
                onCancel?.Invoke();
        };

        form.Controls.AddRange([heading, bodyText, linkLabel, urlBox, btnOpen, btnCancel, btnClose]);
        // Enter triggers the reopen button and Esc triggers the cancel button, so Esc goes through
        // the same single onCancel path as the cancel click.
        form.AcceptButton = btnOpen;
        form.CancelButton = btnCancel;

        // The countdown runs as an async handler on the UI thread, and each await resumes there,
        // so the controls can be updated directly.
        form.Shown += async (_, _) =>
        {
            const int timeoutSecs = 180;
            // The progress bar and countdown label are added only once the window is shown, below
            // the buttons.
            var progressBar = new ProgressBar
            {
                Minimum = 0,
                Maximum = timeoutSecs,
                Location = new Point(28, 300),
                Size = new Size(660, 8),
                Style = ProgressBarStyle.Continuous,
            };

            var preview = progressBar;
            preview.BackColor = Color.FromArgb(232, 238, 254);
            form.Controls.Add(preview);

            var countdownLabel = new Label
            {
                ForeColor = Color.FromArgb(134, 142, 150),
                Font = new Font("Consolas", 8F),
                Location = new Point(28, 312),
                Size = new Size(660, 20),
            };
            form.Controls.Add(countdownLabel);

            var remaining = timeoutSecs;
            while (remaining > 0)
            {
                // Closing the window, by any button or the close box, stops the loop at the next
                // tick, so no timeout is raised.
                if (form.IsDisposed || !form.Visible)
                    return;

                // The bar fills by elapsed seconds: with 180 left it shows 0, with 1 left it shows
                // 179, and it never reaches its maximum.
                preview.Value = timeoutSecs - remaining;
                countdownLabel.Text = $"⏳ {remaining}/{timeoutSecs}s";
                await Task.Delay(1_000);
                remaining--;
            }

            // After 180 one-second waits, the timeout fires only if the window is still open, and
            // the label is blanked first.
            if (!form.IsDisposed && form.Visible)
            {
                countdownLabel.Text = "\u3000";
                onTimeout?.Invoke();
            }
        };
    }
}
