using System;

public partial class F29A8F0A
{
    private void ND930926()
    {
        int token = this.AD004B06.NF36CCA6();
        PEAA23A2 typeHandle = new D6292AA6(this.I6BBFA37(token));
        PEAA23A2 value = this.KB89A51C.AE0693AA();
        // The conversion target type comes from the first token. The second token is read only
        // after the stack value has been converted.
        this.KB89A51C.H80E5739(value.A681AA88((Type)typeHandle.O49ED917()));
        token = this.AD004B06.NF36CCA6();
        this.KB89A51C.H80E5739(new D6292AA6(this.I6BBFA37(token)));
    }

    private void I93B7AA0()
    {
        byte count = this.AD004B06.P125C2B0();
        short index;
        PEAA23A2 value;
        // The body runs before the test, so a count of 0 runs 256 times, not zero.
        do
        {
            index = this.AD004B06.F31E7C28();
            value = this.KB89A51C.AE0693AA();
            this.KB89A51C.L89DBB34(index, value);
            int token = this.AD004B06.NF36CCA6();
            this.KB89A51C.H80E5739(new D6292AA6(this.I6BBFA37(token)));
            count--;
        }
        while (count != 0);

        index = 30;
        value = this.KB89A51C.AE0693AA();
        this.KB89A51C.L89DBB34(index, value);

        index = this.AD004B06.F31E7C28();
        value = this.KB89A51C.HD0F6727(index);
        this.KB89A51C.H80E5739(value.J12218AC());

        byte operand = this.AD004B06.P125C2B0();
        this.KB89A51C.H80E5739(new LFA9FE92(operand));
    }

    private void MC3F1F3A()
    {
        PEAA23A2 target = this.KB89A51C.AE0693AA();
        PEAA23A2 value = this.KB89A51C.AE0693AA();
        target.HCA004A9(value);

        int token = this.AD004B06.I0B3001D();
        PEAA23A2 typeHandle = new D6292AA6(this.I6BBFA37(token));
        PEAA23A2 instance = new E189C284(typeHandle.O49ED917(), this);
        value = this.KB89A51C.AE0693AA();
        instance.HCA004A9(value);
    }

    private void N6019DA8()
    {
        byte count = this.AD004B06.GD885A96();
        short index;
        PEAA23A2 local;
        // The body runs before the test, so a count of 0 wraps to 255 after the first pass and the
        // loop runs 256 times in all.
        do
        {
            index = this.AD004B06.D5A301AF();
            local = this.KB89A51C.HD0F6727(index);
            PEAA23A2 copy = local.J12218AC();
            // By De Morgan, ~a | ~b equals ~(a & b), so this pushes the bitwise NAND of the popped
            // value and the local's copy. For example, 0b1100 and 0b1010 give ~0b1000.
            int left = ~this.KB89A51C.AE0693AA().IBBB3532();
            int right = ~copy.IBBB3532();
            this.KB89A51C.H80E5739(new BF3E65B1(left | right));

            index = this.AD004B06.D5A301AF();
            local = this.KB89A51C.HD0F6727(index);
            this.KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        count = this.AD004B06.GD885A96();
        do
        {
            // The first pop is the value that was on top of the stack.
            PEAA23A2 first = this.KB89A51C.AE0693AA();
            int second = ~this.KB89A51C.AE0693AA().IBBB3532();
            int other = ~first.IBBB3532();
            this.KB89A51C.H80E5739(new BF3E65B1(second | other));
            count--;
        }
        while (count != 0);

        index = -2;
        local = this.KB89A51C.AE0693AA();
        this.KB89A51C.L89DBB34(index, local);
        // This pops one more value and drops it, so the stack ends one entry shorter.
        this.KB89A51C.AE0693AA();

        index = this.AD004B06.D5A301AF();
        local = this.KB89A51C.HD0F6727(index);
        this.KB89A51C.H80E5739(local.J12218AC());
    }
}
