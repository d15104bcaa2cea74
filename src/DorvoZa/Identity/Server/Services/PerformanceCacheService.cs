/*
 * Receives a logger, a factory for dependency-injection scopes and a PerformanceFileTypeDetector
 * through its constructor, and keeps them in read-only fields; it defines no other members.
 */
using DorvoZa.Identity.SimHubPerformanceService.Helpers;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.FileProviders;
using System.IdentityModel.Tokens.Jwt;

namespace DorvoZa.Identity.Server.Services;

/// <summary>
/// Service for managing performance cache operations
/// </summary>
public class PerformanceCacheService
{
    private readonly ILogger<PerformanceCacheService> _logger;
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly PerformanceFileTypeDetector _fileTypeDetector;

    public PerformanceCacheService(ILogger<PerformanceCacheService> logger, IServiceScopeFactory scopeFactory, PerformanceFileTypeDetector fileTypeDetector)
    {
        _logger = logger;
        _scopeFactory = scopeFactory;
        _fileTypeDetector = fileTypeDetector;
    }
}
