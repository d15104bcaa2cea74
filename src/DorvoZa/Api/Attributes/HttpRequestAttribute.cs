using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Routing;

namespace DorvoZa.Api.Attributes;

/// <summary>
/// The kind of request an endpoint answers. <see cref="All"/> lists a whole collection (GET).
/// </summary>
public enum Request
{
    All,
    Get,
    Post,
    Put,
}

/// <summary>
/// The type of the id a route carries in its path.
/// </summary>
public enum PathIdType
{
    Id,
    DateTime,
}

/// <summary>
/// Declares an endpoint of an EMS controller: its HTTP method and its route below the controller's route.
/// The route is <c>[{id}][/suffix]</c>: a relative route takes the action's first parameter as the one
/// <c>{id}</c> segment; a route that is not relative carries the pinned parameters as its path segments.
/// <c>idType</c> is a <see cref="PathIdType"/>, or null for a route without an id.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class HttpRequestAttribute(Request request, object? idType, bool relative = true, string? suffix = null, string[]? pins = null)
    : Attribute, IRouteTemplateProvider, IActionHttpMethodProvider, IActionModelConvention
{
    private string Constraint => idType is PathIdType.DateTime ? ":datetime" : ":int";

    public string Template
    {
        get
        {
            var parts = new List<string>();
            if (idType is not null)
            {
                if (relative || pins is null)
                    parts.Add("{id" + Constraint + "}");
                else
                    parts.AddRange(pins.Select(p => "{" + p + Constraint + "}"));
            }
            if (!string.IsNullOrEmpty(suffix))
                parts.Add(suffix);
            return string.Join('/', parts);
        }
    }

    public int? Order => null;

    public string? Name => null;

    public IEnumerable<string> HttpMethods => [request switch
    {
        Request.Post => "POST",
        Request.Put => "PUT",
        _ => "GET",
    }];

    // A relative route's {id} segment is bound to the action's first parameter.
    public void Apply(ActionModel action)
    {
        if (idType is not null && (relative || pins is null) && action.Parameters.Count > 0)
            action.Parameters[0].BindingInfo = new BindingInfo { BinderModelName = "id", BindingSource = BindingSource.Path };
    }
}
