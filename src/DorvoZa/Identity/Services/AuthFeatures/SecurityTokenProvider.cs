using System.Text;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http;
using DorvoZa.Identity.Data;

namespace DorvoZa.Identity.Services.AuthFeatures;

/// <summary>
/// Провайдер токенов для аутентификации в системе
/// </summary>
public class SecurityTokenProvider
{
    /// <summary>
    /// Конфигурация JSON Web Token
    /// </summary>
    public class JwtOptions
    {
        /// <summary>
        /// Секретный ключ для подписания токенов
        /// </summary>
        public string Key { get; set; } = string.Empty;

        /// <summary>
        /// Издатель ключа безопасности
        /// </summary>
        public string Issuer { get; set; } = string.Empty;

        /// <summary>
        /// Целевая аудитория ключа безопасности
        /// </summary>
        public string Audience { get; set; } = string.Empty;

        /// <summary>
        /// Срок жизни токена в минутах
        /// </summary>
        public int Expires { get; set; } = 1;
    }

    private readonly JwtOptions _jwtOptions;
    private readonly DbType _dbType;
    /// <summary>
    /// Создание экземпляра провайдера токенов
    /// </summary>
    public SecurityTokenProvider(JwtOptions option, DbType dbType)
    {
        if (string.IsNullOrEmpty(option.Key))
            throw new InvalidOperationException("Не задана конфигурация для системной аутентификации");

        _jwtOptions = option;
        _dbType = dbType;
    }

    /// <summary>
    /// Обновляет Access токен и возвращает новый Access токен и новый Refresh токен, если Refresh валиден.
    /// </summary>
    public async Task<(string AccessToken, string RefreshToken)?> AccessKeyMaintenance(string refreshToken, DorvoZaIdentityDbContext dbContext)
    {
        RefreshToken? refresh = await dbContext.RefreshTokens.FirstOrDefaultAsync(r => r.Token == refreshToken);

        if (refresh == null)
            return null;

        // Истёк refresh токен — лучше откатить (ничего не делаем)
        if (refresh.Expires < DateTime.UtcNow)
            return null;

        IdentityUser? identityUser = await dbContext.Users.FirstOrDefaultAsync(u => u.UserName == refresh.UserId);

        if (identityUser == null)
            return null;

        string accessKey = GetIdentityAccess(identityUser);
        string newAccessToken = GetJWTAccess([new Claim(ClaimTypes.Name, identityUser.UserName), new Claim(ClaimTypes.Authentication, accessKey)]);

        refresh.Token = GetIdentityRefresh();
        refresh.Expires = DateTime.UtcNow.AddDays(180);

        await dbContext.SaveChangesAsync();

        return (newAccessToken, refresh.Token);
    }

    /// <summary>
    /// Получает информацию о клиенте
    /// </summary>
    public static string ClientInformation(HttpRequest request)
    {
        // Определяем IP-адрес и порт клиента
        string remoteIpAddress = string.IsNullOrEmpty((string?)request.Headers["X-Forwarded-For"])
            ? (request.HttpContext.Connection.RemoteIpAddress != null ? $"{request.HttpContext.Connection.RemoteIpAddress.ToString()}:{request.HttpContext.Connection.RemotePort}" : "Неизвестно IP")
            : (string)request.Headers["X-Forwarded-For"] + ":" + request.HttpContext.Connection.RemotePort;

        return remoteIpAddress + ";" + (string)request.Headers.UserAgent + ";";
    }

    /// <summary>
    /// Генерирует Refresh Token для пользователя
    /// </summary>
    public string GetIdentityRefresh()
    {
        return GetRandomString(512);
    }

    /// <summary>
    /// Генерирует Access ключ для пользователя
    /// </summary>
    public string GetIdentityAccess(IdentityUser user)
    {
        string userData = DateTime.UtcNow + GetRandomString(8) + DateTime.Now.Ticks + user.ConcurrencyStamp + user.UserName + user.SecurityStamp;
        string cipherInt = string.Empty;

        foreach (char c in userData)
        {
            // Получаем числовое значение символа
            int charValue = char.IsDigit(c) ? (c - '0') : 0;

            // Применяем шифрование SimplePrime13_1000 к каждой цифре
            cipherInt += $"{(int)((Math.Sqrt(charValue) * 7) + 13) % 9}";
        }

        return cipherInt;
    }

    /// <summary>
    /// Сгенерировать JWT Token для пользователя
    /// </summary>
    public string GetJWTAccess(List<Claim> claims)
    {
        if (claims == null || claims.Count == 0)
            throw new ArgumentNullException(nameof(claims));

        return new JwtSecurityTokenHandler().WriteToken
        (
            new JwtSecurityToken
            (
                issuer: _jwtOptions.Issuer,
                audience: _jwtOptions.Audience,
                claims: claims,
                expires: DateTime.UtcNow.AddMinutes(_jwtOptions.Expires),
                signingCredentials: new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_jwtOptions.Key)), SecurityAlgorithms.HmacSha256)
            )
        );
    }

    /// <summary>
    /// Генерирует уникальную случайную строку заданной длины
    /// </summary>
    public string GetRandomString(int length)
    {
        const string characters = "QWERTYUIOPASDFGHJKLZXCVBNMqwertyuiopasdfghjklzxcvbnm1234567890-.!?*${};";
        return RandomNumberGenerator.GetString(characters, length);
    }
}
