// WinForms start-up code: the first sign-in, with a message box when no credentials are stored.
using System;
using System.IO;
using System.Windows.Forms;
using Duende.IdentityModel.OidcClient;

public partial class F29A8F0A
{
    #region Startup showing forms, Setting and Exit 程序启动最初显示的窗体及退出

    /// <summary>
    /// 初始登录程序（初始化）
    /// </summary>
    /// <returns>初始登录结果</returns>
    private bool TryInitialLogin()
    {
        bool result = false;

        var credentials = N325713D.A542B57F();
        if (credentials == null)
        {
            var bindingInfo = N325713D.BD856F14();
            // The binding info must hold at least two elements, because indexes 0 and 1 are read.
            var message = $"Login failed, please start the authorization program and complete login first.\r\n\r\nBinding name(请先启动授权程序并登录完成后再运行本程序。)\r\nIdentity:{bindingInfo[0]}\r\nGroup Name:{bindingInfo[1]}";
            N325713D.Q94A99B7(message);
        }
        else
        {
            var apiInfo = AD004B06.F32AD0AC();
            if (string.IsNullOrWhiteSpace(apiInfo.ApiAddress))
            {
                MessageBox.Show("接口执行失败！");
                return result;
            }
            if (apiInfo.F37EF84E.FOK)
            {
                //接口执行失败
                MessageBox.Show(apiInfo.F37EF84E.FMsg);
                return result;
            }
            var identity = N325713D.GD42E183(credentials, [apiInfo.ApiAddress]);
            // An existing credential object is kept, and one is built from the identity only when
            // none is set yet.
            if (F2C91112.D59BFD6E == null && identity != null)
            {
                F2C91112.D59BFD6E = new()
                {
                    Login = identity.Identity,
                    Password = identity.PassCode,
                };
            }
            if (identity == null || F2C91112.D59BFD6E == null)
            {
                MessageBox.Show("授权启动失败！");
                return result;
            }
            // json保存到 data 目录下，供 Blazor 调用
            string json = System.Text.Json.JsonSerializer.Serialize(identity, new System.Text.Json.JsonSerializerOptions
            {
                WriteIndented = true
            });
            // The path is relative to the current working directory. CreateDirectory does nothing
            // if the directory already exists.
            Directory.CreateDirectory("data");
            // Any earlier identity file is overwritten.
            File.WriteAllText(Path.Combine("data", "DorvoZaIdentity.json"), json);
        }

        // Success is reported even when no stored credentials were found and only the message was
        // shown.
        return true;
    }
    #endregion Startup showing forms, Setting and Exit 程序启动最初显示的窗体及退出
}
