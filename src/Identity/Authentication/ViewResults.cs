using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
#pragma warning disable CS1591

namespace Identity.Authentication;

/// <summary>Rendert eine View mit Modell und dem Status 404.</summary>
public sealed class NotFoundViewResult(string viewName, object? model) : IActionResult
{
    public Task ExecuteResultAsync(ActionContext context) => new ViewResult
    {
        ViewName = viewName,
        StatusCode = StatusCodes.Status404NotFound,
        ViewData = new ViewDataDictionary(context.HttpContext.RequestServices.GetRequiredService<IModelMetadataProvider>(), context.ModelState) { Model = model },
    }.ExecuteResultAsync(context);
}
