/*
 * Declares a source-generated regex that accepts user names made of two or more ASCII letters, the
 * same pattern as Constants.IsUserNameLetterOnly.
 */
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;
using DorvoZa.Identity.Configs;
using DorvoZa.Identity.Data;
using DorvoZa.Identity.Options;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

#pragma warning disable ASP0023

namespace DorvoZa.Identity.Controllers
{
    public partial class AccountController : Controller
    {

        /// <summary>
        /// Anchored at both ends and case-sensitive, so "Ab" matches while "A" and "ab1" fail.
        /// </summary>
        [GeneratedRegex("^[a-zA-Z]{2,}$")]
        private static partial Regex LetterOnlyRegex();
    }
}
