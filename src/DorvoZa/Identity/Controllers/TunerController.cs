using DorvoZa.Contracts.Connections;
using DorvoZa.Contracts.Tuner;
using DorvoZa.Contracts.Tuner.Queue;
using DorvoZa.Identity.Database.Entities;
using DorvoZa.Identity.Services.Interfaces;
using DorvoZa.Identity.Utility;
using DorvoZa.Shared.Constants;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using TunerEntity = DorvoZa.Identity.Database.Entities.DorvoZa;
using IViewCountService = DorvoZa.Identity.Services.Interfaces.IViewCountService;

namespace DorvoZa.Identity.Controllers;

[Authorize(Roles = Roles.User)]
[Route("Server/[controller]/[action]")]
[ApiController]
public class TunerController : Controller
{
    private readonly ILogger<TunerController> _logger;
    private readonly IUserService _userService;
    private readonly ILoginHistoryService _historyService;
    private readonly IConnectionService _connectionService;
    private readonly IPlayerIdService _playerIdService;
    private readonly IViewCountService _viewCountService;
    private readonly IQueueService _queueService;
    private readonly ITunerService _tunerService;
    private readonly IAuthService _authService;
    
    public TunerController(ILogger<TunerController> logger, IUserService userService,
        ILoginHistoryService historyService, IConnectionService connectionService, IPlayerIdService playerIdService, IViewCountService viewCountService, IQueueService queueService, ITunerService tunerService, IAuthService authService)
    {
        _logger = logger;
        _userService = userService;
        _historyService = historyService;
        _connectionService = connectionService;
        _playerIdService = playerIdService;
        _viewCountService = viewCountService;
        _queueService = queueService;
        _tunerService = tunerService;
        _authService = authService;
    }

    /// <summary>Get info about your Battle.net user account.</summary>
    /// <returns>
    /// Returns information about the expected tuners,
    /// the logged in Blizzard User (account id and some information about user),
    /// the logged in Discord User (account id and some information about user),
    /// Users other connected Battle.net accounts.
    /// </returns>
    [HttpGet]
    [ProducesResponseType(typeof(UserConnectionsModel), StatusCodes.Status200OK)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status400BadRequest)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status409Conflict)]
    public async Task<ActionResult<UserConnectionsModel>> Info()
    {
        var uid = HttpContext.GetUid();

        try
        {
            var history = await _historyService.GetUserHistory(uid);
            var connections = await _connectionService.GetLinkedAccounts(uid);
            var blizzardIds = await GetUniquePlayerIds(history);
            var viewerCount = await _viewCountService.GetViewerCount(uid);

            return Ok(new UserConnectionsModel(connections, history, blizzardIds, viewerCount));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Unexpected error while loading user info for {Uid}", uid);
            return StatusCode(StatusCodes.Status500InternalServerError, "Unexpected error while loading user info");
        }
    }

    private async Task<List<DataBlizzardPlayerId>> GetUniquePlayerIds(List<LoginHistoryDataUser> history)
    {
        var playerIds = new List<DataBlizzardPlayerId>();
        foreach (var loginHistoryDataUser in history)
        {
            var playerId = loginHistoryDataUser.PlayerId;
            
            var ids = await _playerIdService.GetPlayerIds(playerId);
            if (ids.Count > 0 && playerIds.All(p => p.PlayerId != ids[0].PlayerId))
                playerIds.Add(ids[0]);
        }

        return playerIds;
    }

    /// <summary>
    /// Get information about the tuner queues
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [ProducesResponseType(typeof(TunerQueueModel), StatusCodes.Status200OK)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status400BadRequest)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status409Conflict)]
    public async Task<ActionResult<TunerQueueModel>> Queues()
    {
        var queues = await _queueService.GetQueuesWithCheckins();

        return Ok(new TunerQueueModel(queues));
    }

    /// <summary>
    /// Called by Tuner to "check in" to the tuner queue so it gets counted towards your
    /// queue
    /// </summary>
    /// <param name="request">The check in request model containing SchemaVersion, TunerId, and State</param>
    /// <returns></returns>
    [HttpPost]
    [ProducesResponseType(typeof(MessageModel), StatusCodes.Status200OK)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status400BadRequest)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status409Conflict)]
    public async Task<ActionResult<MessageModel>> CheckIn([FromBody] QueueCheckInRequest request)
    {
        var state = request.State;
        var tunerId = request.TunerId;

        var uid = HttpContext.GetUid();
        var tuner = await _tunerService.GetTuner(uid, tunerId);
        if (tuner is null)
        {
            _logger.LogWarning($"Non-existent tuner '{tunerId}' was called for check in");
            return NotFound(new ErrorModel(404, "Could not find tuner"));
        }

        await _tunerService.CheckIn(tunerId, state);

        var message = new MessageModel("Successfully checked in");
        return Ok(message);
    }

    /// <summary>
    /// Partial update of user-configurable settings inside the envelope's `user`
    /// block. `expectedTunersUI` and SYSAFEN-owned counters (`client`, `guild`,
    /// `usdTotal`) are ignored. `schemaVersion` and `envelopeSchemaVersion` are
    /// required, and the user must be allowed to write `user.expectedTunersPCCount`
    /// (tuner count above the base free limit) and
    /// `user.expectedTunersMaxKeypressThrottleActive` (premium PCs beyond the
    /// user's clientCount) for the patch to take effect.
    /// </summary>
    [HttpPatch]
    [ProducesResponseType(typeof(TunerEntity), StatusCodes.Status200OK)]
    [ProducesResponseType(typeof(ErrorModel<string>), StatusCodes.Status400BadRequest)]
    public async Task<ActionResult<TunerEntity>> Tuner([FromBody] TunerModel request)
    {
        var uid = HttpContext.GetUid();

        var user = await _userService.FindUser(uid);
        if (user is null)
        {
            return BadRequest(new ErrorModel(400, $"Could not find user with uid '{uid}'"));
        }

        try
        {
            var response = await _tunerService.Tuner(request, uid);
            return Ok(response);
        }
        catch (ArgumentException e)
        {
            _logger.LogError(e, "Patch to user '{Uid}' was bad", uid);
            return BadRequest(new ErrorModel(400, e.Message));
        }
        catch (InvalidOperationException e)
        {
            _logger.LogError(e, "Changes sent by '{Uid}' were too many", uid);
            return StatusCode(StatusCodes.Status409Conflict, new ErrorModel<string>
            {
                ErrorMessage = e.Message,
                Value = uid,
                StatusCode = StatusCodes.Status409Conflict
            });
        }
        catch (NotImplementedException e)
        {
            _logger.LogError(e, "Changes sent by '{Uid}' were not implemented", uid);
            return StatusCode(StatusCodes.Status405MethodNotAllowed, new ErrorModel(StatusCodes.Status405MethodNotAllowed, e.Message));
        }
        catch (Exception e)
        {
            _logger.LogCritical(e, "Unhandled error: Processing tuner preferences for '{Uid}' failed", uid);
            return StatusCode(StatusCodes.Status500InternalServerError,
                new ErrorModel(StatusCodes.Status500InternalServerError, "Other error occured"));
        }
    }
}
