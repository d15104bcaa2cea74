using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity.UI.Models;

public static class RazorComponentResults
{
    /// <summary>Renders <typeparamref name="TComponent"/> with <paramref name="viewModel"/> as its ViewModel parameter.</summary>
    public static IResult RazorComponentResult<TComponent>(this IResultExtensions _, object viewModel) where TComponent : IComponent =>
        new Microsoft.AspNetCore.Http.HttpResults.RazorComponentResult<TComponent>(new Dictionary<string, object?> { ["ViewModel"] = viewModel });
}
