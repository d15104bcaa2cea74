/*
 * Holds a client application's record. JWTService copies its Department, Name and optional Policy
 * into token claims.
 */
using SSOServer.Data.DAL;
using SSOServer.Models;
using System.Text.Json.Serialization;

namespace SSOServer.Data;

public class Application()
{
    public int Id { get; set; }

    public int Department { get; set; }

    public string Name { get; set; } = null!;

    public string Secret { get; set; } = null!;

    public bool UsesCodeCallbacks { get; set; }

    public RedirectUri[] RedirectUris { get; set; } = [];

    public Policy? Policy { get; set; }
}
