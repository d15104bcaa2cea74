using System;
using System.Net.Http;
using System.Security.Principal;
using System.Security.Cryptography;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using System.Text.Json;

public partial class F29A8F0A
{
    private void B89E8811()
    {
        byte operand = AD004B06.I0B8C49A();
        F29A8F0A.PEAA23A2 shiftOperand = new F29A8F0A.LFA9FE92(operand);
        uint value = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftOperand.IBBB3532();
        // The shift count is masked to 0–31, so 33 shifts by 1, and >>> fills from zero: -8 >>> 1
        // gives 0x7FFFFFFC rather than -4.
        F29A8F0A.PEAA23A2 shifted = new F29A8F0A.BF3E65B1((int)value >>> (shift & 31));
        // ~a & ~b equals ~(a | b), so this pushes the NOR of the top value and the shifted result.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~shifted.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        short index = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 copy = KB89A51C.HD0F6727(index).J12218AC();
        // ~a | ~b equals ~(a & b), so this pushes the NAND of the top value and the copied slot.
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right | left));

        index = AD004B06.G3B02E80();
        copy = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        operand = AD004B06.I0B8C49A();
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));

        index = AD004B06.G3B02E80();
        copy = KB89A51C.HD0F6727(index).J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right | left));

        byte remaining = AD004B06.I0B8C49A();
        // The body runs before the count is checked, so a count byte of 0 wraps to 255 and the
        // loop runs 256 times.
        do
        {
            index = AD004B06.G3B02E80();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            remaining--;
        } while (remaining != 0);

        remaining = AD004B06.I0B8C49A();
        do
        {
            // Each pass pops two values and pushes their NOR, so the stack shrinks by one per
            // pass.
            F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
            right = ~KB89A51C.AE0693AA().IBBB3532();
            left = ~top.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
            remaining--;
        } while (remaining != 0);

        remaining = AD004B06.I0B8C49A();
        do
        {
            index = AD004B06.G3B02E80();
            F29A8F0A.PEAA23A2 item = KB89A51C.AE0693AA();
            KB89A51C.L89DBB34(index, item);
            remaining--;
        } while (remaining != 0);

        operand = AD004B06.I0B8C49A();
        // The cast to sbyte sign-extends, so an operand byte of 0xFF adds -1, not 255.
        F29A8F0A.PEAA23A2 addend = new F29A8F0A.IB9D9A21((sbyte)operand);
        right = KB89A51C.AE0693AA().IBBB3532();
        left = addend.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right + left));
    }

    private void A5A5B03A()
    {
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
        // The value popped second was the deeper one on the stack; swapping these two arguments
        // changes the result.
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.F02C610C(second.O49ED917(), first.IBBB3532());
        KB89A51C.H80E5739(combined.AC13D431());

        byte remaining = AD004B06.MC8B1930();
        int token;
        F29A8F0A.PEAA23A2 typeOperand;
        F29A8F0A.PEAA23A2 target;
        F29A8F0A.PEAA23A2 converted;
        short index;
        do
        {
            // Each pass consumes a type token, a slot index and a flag byte, in that order.
            token = AD004B06.H789B4B9();
            typeOperand = new F29A8F0A.D6292AA6(I6BBFA37(token));
            target = KB89A51C.AE0693AA();
            converted = target.A681AA88((System.Type)typeOperand.O49ED917());
            index = AD004B06.IA839A2A();
            KB89A51C.L89DBB34(index, converted);
            byte flag = AD004B06.MC8B1930();
            KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(flag));
            remaining--;
        } while (remaining != 0);

        token = AD004B06.H789B4B9();
        typeOperand = new F29A8F0A.D6292AA6(I6BBFA37(token));
        target = KB89A51C.AE0693AA();
        converted = target.A681AA88((System.Type)typeOperand.O49ED917());
        index = AD004B06.IA839A2A();
        KB89A51C.L89DBB34(index, converted);
        // The popped value is discarded on purpose.
        KB89A51C.AE0693AA();
    }
}
