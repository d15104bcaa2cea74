using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Net.Security;
using System.Security.Claims;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Text.Encodings.Web;
using System.Runtime.Versioning;

using Microsoft.IdentityModel.Tokens;
using Microsoft.Extensions.DependencyInjection;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;

using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Results;
using Microsoft.Extensions.Logging;


public partial class F29A8F0A
{
    private void HFA3F788()
    {
        F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(15, popped);
        // Three tokens are read from the instruction stream in this method, and their order must
        // match the encoded operands; reordering these reads shifts every later operand.
        int token = AD004B06.I0B3001D();
        F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(token));
        KB89A51C.L89DBB34(16, resolved);
        F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(-1);
        F29A8F0A.PEAA23A2 loaded = slot.J12218AC();
        byte constantValue = 3;
        F29A8F0A.PEAA23A2 constant = new F29A8F0A.LFA9FE92(constantValue);
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.F02C610C(loaded.O49ED917(), constant.IBBB3532());
        F29A8F0A.PEAA23A2 inner = combined.AC13D431();
        token = AD004B06.I0B3001D();
        F29A8F0A.PEAA23A2 targetType = new F29A8F0A.D6292AA6(I6BBFA37(token));
        F29A8F0A.PEAA23A2 converted = inner.A681AA88((Type)targetType.O49ED917());
        KB89A51C.L89DBB34(17, converted);
        token = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(token)));
    }

    private void OC17DA8B()
    {
        KB89A51C.AE0693AA();
        // The top entry is discarded and the next one is kept in slot -3 before the indexed loads.
        F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-3, value);
        byte count = AD004B06.PB8154AE();
        // The body runs before the test, so a count of 0 wraps the byte to 255 and the loop runs
        // 256 times, not zero.
        do
        {
            short index = AD004B06.H3AEFF83();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        // ~a & ~b equals ~(a | b), so this pushes the bitwise NOR of the two popped values; for
        // 0b0101 and 0b0011 the result is ~0b0111.
        int secondBits = ~KB89A51C.AE0693AA().IBBB3532();
        int firstBits = ~first.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(secondBits & firstBits));
        short lastIndex = AD004B06.H3AEFF83();
        value = KB89A51C.HD0F6727(lastIndex);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void DBB4E839()
    {
        byte count = AD004B06.MC8B1930();
        // Same do-while shape as above: a count of 0 gives 256 passes, since the byte wraps after
        // the first decrement.
        do
        {
            // The target sits above the value to store on the stack, so the target is popped
            // first.
            F29A8F0A.PEAA23A2 target = KB89A51C.AE0693AA();
            F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
            target.HCA004A9(value);
            KB89A51C.AE0693AA();
            short index = AD004B06.IA839A2A();
            F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(new F29A8F0A.J7BCC4B5(slot));
            index = AD004B06.IA839A2A();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            index = AD004B06.IA839A2A();
            slot = KB89A51C.HD0F6727(index);
            F29A8F0A.PEAA23A2 loaded = slot.J12218AC();
            int token = AD004B06.H789B4B9();
            F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(token));
            KB89A51C.H80E5739(new F29A8F0A.G22973B1(resolved.O49ED917(), loaded));
            count--;
        }
        while (count != 0);
    }

    private void JAAE5094()
    {
        F29A8F0A.PEAA23A2 source = KB89A51C.AE0693AA();
        // The source is popped before the token is read, so the stack operand comes before the
        // instruction operand.
        F29A8F0A.PEAA23A2 value = source.AC13D431();
        int token = AD004B06.H02728A5();
        F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(token));
        F29A8F0A.PEAA23A2 target = new F29A8F0A.E189C284(resolved.O49ED917(), this);
        target.HCA004A9(value);
    }
}
