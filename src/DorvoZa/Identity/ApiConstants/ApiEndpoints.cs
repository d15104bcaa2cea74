/*
 * Declares an empty public class that holds no members or behavior.
 */
namespace DorvoZa.Identity.ApiConstants;

public class ApiEndpoints
{
}
