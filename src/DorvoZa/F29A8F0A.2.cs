/*
 * Three handlers run stack-style steps on KB89A51C, taking values with AE0693AA, pushing with
 * H80E5739, reading slots with HD0F6727 and writing them with L89DBB34. Counts, slot indexes,
 * tokens and constants are read in order from AD004B06, so each handler's read order must match
 * the data it consumes. Two handlers combine pairs of ints bitwise, and the third writes converted
 * values and a resolved type into slots.
 */
#pragma warning disable


using System.Text.Json;
using System.Text.Json.Serialization;
using System.Dynamic;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Net.Http;
using System.Net.Sockets;
using System.IO.Pipes;
using System.IO.Compression;
using System.Reflection.Emit;
using System.Runtime.Loader;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Collections.Concurrent;

using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;
using Duende.IdentityModel.OidcClient.Infrastructure;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Logging;
using System.Web;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Tokens;

public partial class F29A8F0A
{
    private void H83AA61A()
    {
        // The first value taken gives the type and the second is converted to it, so reversing
        // these two calls swaps their roles.
        PEAA23A2 source = KB89A51C.AE0693AA();
        PEAA23A2 target = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(target.A681AA88((System.Type)source.O49ED917()));

        // The do-while runs its body before testing, so a count of 0 wraps to 255 and gives 256
        // passes.
        byte count = AD004B06.PB8154AE();
        do
        {
            short index = AD004B06.H3AEFF83();
            target = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(target.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        // The expression ~a | ~b equals ~(a & b). For example, 6 and 3 give ~2, which is -3.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        // A fixed slot of -2 is read here, with no operand.
        short slot = -2;
        target = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(target.J12218AC());
    }

    private void D6241614()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        byte count = AD004B06.K117B20B();
        do
        {
            short index = AD004B06.D9859B23();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        count = AD004B06.K117B20B();
        do
        {
            top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            // The expression ~a & ~b equals ~(a | b). For example, 6 and 3 give ~7, which is -8.
            KB89A51C.H80E5739(new BF3E65B1(left & right));
            count--;
        }
        while (count != 0);

        // Slot -1 holds the value taken here until it is read back before the last combine.
        short storeSlot = -1;
        PEAA23A2 popped = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(storeSlot, popped);

        int constant = AD004B06.MA8FE9B1();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        short loadSlot = -3;
        PEAA23A2 loaded = KB89A51C.HD0F6727(loadSlot);
        KB89A51C.H80E5739(loaded.J12218AC());

        loaded = KB89A51C.HD0F6727(storeSlot);
        PEAA23A2 copy = loaded.J12218AC();

        int first = ~KB89A51C.AE0693AA().IBBB3532();
        int second = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(first | second));
    }

    private void IB3AFBA2()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);

        // An LFA9FE92 built from 0 is converted to the type that the next token resolves to.
        byte initial = 0;
        PEAA23A2 target = new LFA9FE92(initial);

        int token = AD004B06.H789B4B9();
        PEAA23A2 type = new D6292AA6(I6BBFA37(token));
        PEAA23A2 converted = target.A681AA88((System.Type)type.O49ED917());

        index = AD004B06.IA839A2A();
        KB89A51C.L89DBB34(index, converted);

        token = AD004B06.H789B4B9();
        type = new D6292AA6(I6BBFA37(token));

        // The second resolved type goes to fixed slot 3, not to an operand slot.
        short slot = 3;
        KB89A51C.L89DBB34(slot, type);
    }
}
