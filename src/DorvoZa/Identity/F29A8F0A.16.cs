/*
 * Two private members of a partial class each read operands from AD004B06, fetch values through
 * KB89A51C and pass new PEAA23A2 results back with H80E5739 or L89DBB34. One converts a value to a
 * resolved Type; the other combines ints bitwise.
 */
using System;


public partial class F29A8F0A
{
    private void KB396AAC()
    {
        PEAA23A2 width = new LFA9FE92((byte)4);
        PEAA23A2 top = KB89A51C.AE0693AA();
        PEAA23A2 source = new F02C610C(top.O49ED917(), width.IBBB3532()).AC13D431();
        int typeHandle = AD004B06.E49F0394();
        PEAA23A2 typeHolder = new D6292AA6(I6BBFA37(typeHandle));
        // I6BBFA37 resolves the handle read from AD004B06, and O49ED917 supplies the target; a
        // non-Type object there throws InvalidCastException.
        PEAA23A2 converted = source.A681AA88((Type)typeHolder.O49ED917());
        short slot = AD004B06.J72AFA1E();
        KB89A51C.L89DBB34(slot, converted);
        // This uses -1 rather than a read index; its value is then paired with a byte-1 LFA9FE92.
        PEAA23A2 current = KB89A51C.HD0F6727((short)-1).J12218AC();
        PEAA23A2 step = new LFA9FE92((byte)1);
        KB89A51C.H80E5739(new F02C610C(current.O49ED917(), step.IBBB3532()).AC13D431());
        int nextHandle = AD004B06.E49F0394();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(nextHandle)));
    }

    private void I32A7D10()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 first = KB89A51C.HD0F6727(index).J12218AC();
        // Here ~a | ~b equals ~(a & b), so 6 and 3 give ~2, which is -3.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        // Each IA839A2A call reads a fresh index, so these reads must keep their order.
        index = AD004B06.IA839A2A();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());

        PEAA23A2 second = KB89A51C.HD0F6727((short)-1).J12218AC();
        // The same NAND runs again, now against the value fetched at -1.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~second.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));
    }
}
