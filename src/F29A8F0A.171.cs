/*
 * Three routines read operands from AD004B06 and work a value store in KB89A51C. AE0693AA takes
 * the next value and H80E5739 passes one back, while HD0F6727 and L89DBB34 read and write a slot
 * by short index. Integer results are built as BF3E65B1 from the IBBB3532 of the values. A slot's
 * value is passed on through its J12218AC result rather than as the slot object itself. A1A2572D
 * and HAAEB510 use index -1 as a scratch slot.
 */
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging.Abstractions;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Json;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text.Json;
using System.Threading.Channels;

public partial class F29A8F0A
{
    private void AB8D119D() {
        byte count = AD004B06.P125C2B0();
        short index;
        PEAA23A2 value;
        // The count is a byte and the test comes after the body, so the body always runs at least
        // once. A count of 0 wraps to 255 after the first decrement and gives 256 passes.
        do
        {
            index = AD004B06.F31E7C28();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);
        int id = AD004B06.NF36CCA6();
        // The I6BBFA37 result is wrapped in D6292AA6. Its O49ED917 result is then paired with the
        // next taken value in G22973B1, and the AC13D431 result of that pair is what goes back.
        value = new D6292AA6(I6BBFA37(id));
        PEAA23A2 argument = KB89A51C.AE0693AA();
        value = new G22973B1(value.O49ED917(), argument);
        KB89A51C.H80E5739(value.AC13D431());
        index = AD004B06.F31E7C28();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
    }
    private void A1A2572D() {
        short scratch = -1;
        PEAA23A2 top = KB89A51C.AE0693AA();
        // Both values are taken before either is used, and since addition commutes their order
        // does not change the sum.
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));
        PEAA23A2 slot = KB89A51C.HD0F6727(scratch);
        KB89A51C.H80E5739(slot.J12218AC());
        left = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(left));
        slot = KB89A51C.HD0F6727(scratch);
        PEAA23A2 copy = slot.J12218AC();
        // ~a | ~b equals ~(a & b), so this gives the bitwise NAND of the taken value and the copy
        // of slot -1. For example, 0b1100 and 0b1010 give ~0b1000.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));
        byte count = AD004B06.PB8154AE();
        short index;
        do
        {
            index = AD004B06.H3AEFF83();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);
        count = AD004B06.PB8154AE();
        do
        {
            top = KB89A51C.AE0693AA();
            // ~a & ~b equals ~(a | b), so each pass replaces two values by their bitwise NOR. For
            // example, 0b1100 and 0b1010 give ~0b1110.
            right = ~KB89A51C.AE0693AA().IBBB3532();
            left = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(right & left));
            count--;
        }
        while (count != 0);
        index = AD004B06.H3AEFF83();
        slot = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, slot);
        right = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(right));
        count = AD004B06.PB8154AE();
        do
        {
            index = AD004B06.H3AEFF83();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);
        count = AD004B06.PB8154AE();
        do
        {
            top = KB89A51C.AE0693AA();
            // Same pairing as the loop above, but ORed, so each pass yields the NAND of the two
            // values.
            right = ~KB89A51C.AE0693AA().IBBB3532();
            left = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(right | left));
            count--;
        }
        while (count != 0);
        index = AD004B06.H3AEFF83();
        slot = KB89A51C.HD0F6727(index);
        copy = slot.J12218AC();
        // The NOR of the taken value and the slot copy is added to the next taken value.
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(right & left);
        left = KB89A51C.AE0693AA().IBBB3532();
        right = combined.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));
    }
    private void HAAEB510() {
        short scratch = -1;
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(scratch, value);
        byte operand = AD004B06.L4353F8E();
        PEAA23A2 shift = new LFA9FE92(operand);
        uint bits = KB89A51C.AE0693AA().C52F8EA1();
        int count = shift.IBBB3532();
        // The uint bits are reinterpreted as int and shifted with >>>, which fills with zeros, so
        // 0x80000000 shifted by 4 gives 0x08000000. C# uses only the low five bits of count, so a
        // count of 33 shifts by 1.
        PEAA23A2 shifted = new BF3E65B1((int)bits >>> count);
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = shifted.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));
        // A second operand byte is read only after the add and is passed back wrapped in LFA9FE92.
        operand = AD004B06.L4353F8E();
        KB89A51C.H80E5739(new LFA9FE92(operand));
    }
}
