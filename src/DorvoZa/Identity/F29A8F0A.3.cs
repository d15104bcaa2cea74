/*
 * Pushes two values through KB89A51C.H80E5739: an IB9D9A21 built from a computed constant, then a
 * D6292AA6 wrapping I6BBFA37 applied to the operand that AD004B06.NF36CCA6 returns.
 */
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Security.Cryptography;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;


public partial class F29A8F0A
{
    /// <summary>
    /// With seed 0 the constant works out to byte 255, pushed as sbyte -1. Seed then becomes
    /// -25638, which makes the divisor 1. Both sides of the test are then 0, so the second push
    /// always runs.
    /// </summary>
    private void PushConstantAndResolved() { byte constant; sbyte divisor; short seed = 0; constant = (byte)(((int)((uint)seed % 1413362102U) / ~(byte)(seed >> seed) >>> 538205476 % ~seed) - 1); KB89A51C.H80E5739( new IB9D9A21( (sbyte) constant ) ); seed = (short)(183016410 - seed); int operand = AD004B06.NF36CCA6(); divisor = (sbyte)((int)(3376037050U / (uint)(seed - 990586281)) >> ((uint)seed / 2634265354U >> seed > 1593275087U ? 1 : 0)); if ((0 & seed) == (-divisor & ((int)(631203618U % (uint)divisor) | -(-1509098233 % divisor)))) { KB89A51C.H80E5739( new D6292AA6( I6BBFA37(operand) ) ); } }
}
