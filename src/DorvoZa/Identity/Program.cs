/*
 * Two private methods of the partial class F29A8F0A run a fixed sequence of steps. Operands come
 * from AD004B06 calls: slot indices, byte counts and integer constants. Slot values are fetched
 * through KB89A51C.HD0F6727 and J12218AC. Each result goes to KB89A51C.H80E5739, except the last,
 * which goes to L89DBB34. The bitwise steps use only complement, OR and AND, so each ~a | ~b forms
 * the NAND of two values and each ~a & ~b their NOR.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.Tokens;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;


public partial class F29A8F0A
{
    /// <summary>
    /// H8884924 chains these NAND and NOR steps, each pairing a value returned by
    /// KB89A51C.AE0693AA() with a slot value, and writes its final result into slot -1.
    /// </summary>
    private void H8884924()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        PEAA23A2 value = slot.J12218AC();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~value.IBBB3532();
        // Example: with 6 and 3, ~6 | ~3 equals ~(6 & 3) = ~2 = -3; the byte count read next is
        // then added with plain int addition.
        PEAA23A2 combined = new BF3E65B1(left | right);
        byte count = AD004B06.MC8B1930();
        PEAA23A2 countValue = new LFA9FE92(count);
        left = combined.IBBB3532();
        right = countValue.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        index = AD004B06.IA839A2A();
        slot = KB89A51C.HD0F6727(index);
        value = slot.J12218AC();
        right = AD004B06.H789B4B9();
        PEAA23A2 constant = new BF3E65B1(right);
        right = ~value.IBBB3532();
        left = ~constant.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right | left));

        // Index -1 is fixed here rather than read from AD004B06, and it is the same slot the
        // method writes at its end.
        index = -1;
        slot = KB89A51C.HD0F6727(index);
        value = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~value.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        left = AD004B06.H789B4B9();
        KB89A51C.H80E5739(new BF3E65B1(left));

        count = AD004B06.MC8B1930();
        // Because this is a do-while on a byte, a count of 0 wraps to 255 on the first decrement,
        // so the body runs 256 times.
        do
        {
            index = AD004B06.IA839A2A();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);

        // AE0693AA is called twice, once into top and once inline, and their complements are
        // ANDed, giving the NOR of the two returned values.
        PEAA23A2 top = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right & left));

        index = AD004B06.IA839A2A();
        slot = KB89A51C.HD0F6727(index);
        value = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~value.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        count = AD004B06.MC8B1930();
        do
        {
            index = AD004B06.IA839A2A();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);

        top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        // value is the NAND of two returned values, and result is the NOR of a third returned
        // value with it.
        value = new BF3E65B1(left | right);
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~value.IBBB3532();
        PEAA23A2 result = new BF3E65B1(left & right);
        index = -1;
        KB89A51C.L89DBB34(index, result);
    }

    /// <summary>
    /// B7A8DB2B passes the slot value chosen by the index from D5A301AF to H80E5739, then passes an
    /// LFA9FE92 holding zero.
    /// </summary>
    private void B7A8DB2B()
    {
        short index = AD004B06.D5A301AF();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());
        KB89A51C.H80E5739(new LFA9FE92(0));
    }
}
