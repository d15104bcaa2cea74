using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;


public partial class F29A8F0A
{
    private void IC930CB3()
    {
        short index = AD004B06.FA8BB421();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = local.J12218AC();
        int value = AD004B06.B60820A5();
        PEAA23A2 constant = new D6292AA6(I6BBFA37(value));
        // The G22973B1 is built from constant's O49ED917 result together with the J12218AC copy of
        // the local, and only its AC13D431 result is handed to H80E5739.
        PEAA23A2 combined = new G22973B1(constant.O49ED917(), copy);
        KB89A51C.H80E5739(combined.AC13D431());
        value = AD004B06.B60820A5();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(value)));
    }

    private void PB90C59A()
    {
        byte count = AD004B06.GE12518A();
        short index;
        PEAA23A2 local;
        // Each do-while body runs before its count is tested, so a count byte of 3 runs the body
        // three times, while a count of 0 wraps to 255 on the first decrement and runs it 256
        // times.
        do
        {
            index = AD004B06.J72AFA1E();
            local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
        }
        while (--count != 0);

        count = AD004B06.GE12518A();
        do
        {
            PEAA23A2 right = KB89A51C.AE0693AA();
            // Complementing both operands and OR-ing them gives the bitwise NAND of the two
            // values, since ~a | ~b equals ~(a & b); for 6 (110) and 3 (011) the result is ~2,
            // which is -3.
            int left = ~KB89A51C.AE0693AA().IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left | ~right.IBBB3532()));
            index = AD004B06.J72AFA1E();
            local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
        }
        while (--count != 0);

        count = AD004B06.GE12518A();
        do
        {
            index = AD004B06.J72AFA1E();
            local = KB89A51C.HD0F6727(index);
            PEAA23A2 copy = local.J12218AC();
            int top = ~KB89A51C.AE0693AA().IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(top | ~copy.IBBB3532()));
        }
        while (--count != 0);

        PEAA23A2 first = KB89A51C.AE0693AA();
        int second = ~KB89A51C.AE0693AA().IBBB3532();
        PEAA23A2 result = new BF3E65B1(second | ~first.IBBB3532());
        index = AD004B06.J72AFA1E();
        KB89A51C.L89DBB34(index, result);
        // The value from this AE0693AA call is dropped, and the next one is stored at the fixed
        // index -3 rather than at an index read from AD004B06.
        KB89A51C.AE0693AA();
        PEAA23A2 last = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-3, last);
    }

    private void K2B57714()
    {
        // The zero pushed here can be consumed by the first pass of the summing loop, which adds
        // the I70C8989 values of the two entries AE0693AA returns using long arithmetic.
        KB89A51C.H80E5739(new LFA9FE92(0));
        byte count = AD004B06.P125C2B0();
        do
        {
            PEAA23A2 right = KB89A51C.AE0693AA();
            long left = KB89A51C.AE0693AA().I70C8989();
            KB89A51C.H80E5739(new G430389D(left + right.I70C8989()));
        }
        while (--count != 0);

        count = AD004B06.P125C2B0();
        short index;
        do
        {
            index = AD004B06.F31E7C28();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
        }
        while (--count != 0);

        PEAA23A2 first = KB89A51C.AE0693AA();
        // ~x & ~y equals ~(x | y), so this pushes the bitwise NOR of the two long values; for 5
        // and 2 the result is ~7, which is -8.
        long second = ~KB89A51C.AE0693AA().I70C8989();
        KB89A51C.H80E5739(new G430389D(second & ~first.I70C8989()));
        index = AD004B06.F31E7C28();
        PEAA23A2 next = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(next.J12218AC());
    }
}
