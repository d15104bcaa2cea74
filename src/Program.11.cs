using DorvoZa.Identity.Endpoints;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using NetSparkle;
using NetSparkle.Enums;
using NetSparkle.Events;
using NetSparkle.Interfaces;
using NetSparkle.Publish;
using NetSparkle.Signatures;

public partial class Program
{
}
