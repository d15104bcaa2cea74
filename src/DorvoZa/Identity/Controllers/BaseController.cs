using Microsoft.AspNetCore.Mvc;

namespace DorvoZa.Identity.Controllers;

/// <summary>
/// Base of the EMS controllers: an API controller routed at <c>api/[controller]</c>, whose endpoints
/// declare their own routes with <see cref="DorvoZa.Api.Attributes.HttpRequestAttribute"/>.
/// </summary>
/// <typeparam name="T">The controller itself.</typeparam>
[ApiController]
[Route("api/[controller]")]
public abstract class BaseController<T>() where T : BaseController<T>;
