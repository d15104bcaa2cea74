public partial class F29A8F0A
{
    private void NC9EFE27()
    {
        int index = this.AD004B06.H789B4B9();
        this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(index));
        byte value = this.AD004B06.MC8B1930();
        this.KB89A51C.H80E5739(new F29A8F0A.IB9D9A21((sbyte)value));

        index = this.AD004B06.H789B4B9();
        F29A8F0A.PEAA23A2 first = new F29A8F0A.D6292AA6(I6BBFA37(index));
        F29A8F0A.PEAA23A2 firstReference = new F29A8F0A.E189C284(first.O49ED917(), this);
        F29A8F0A.PEAA23A2 firstContent = firstReference.AC13D431();

        index = this.AD004B06.H789B4B9();
        F29A8F0A.PEAA23A2 second = new F29A8F0A.D6292AA6(I6BBFA37(index));
        F29A8F0A.PEAA23A2 secondReference = new F29A8F0A.E189C284(second.O49ED917(), this);
        secondReference.HCA004A9(firstContent);

        index = this.AD004B06.H789B4B9();
        this.KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(index)));
        // Index -1 reads the value just pushed, which is then copied into the third slot.
        F29A8F0A.PEAA23A2 top = this.KB89A51C.HD0F6727(-1);
        F29A8F0A.PEAA23A2 topCopy = top.J12218AC();

        index = this.AD004B06.H789B4B9();
        F29A8F0A.PEAA23A2 third = new F29A8F0A.D6292AA6(I6BBFA37(index));
        F29A8F0A.PEAA23A2 thirdReference = new F29A8F0A.E189C284(third.O49ED917(), this);
        thirdReference.HCA004A9(topCopy);

        index = this.AD004B06.H789B4B9();
        F29A8F0A.PEAA23A2 fourth = new F29A8F0A.D6292AA6(I6BBFA37(index));
        F29A8F0A.PEAA23A2 fourthReference = new F29A8F0A.E189C284(fourth.O49ED917(), this);
        fourthReference.HCA004A9(this.KB89A51C.AE0693AA());
    }
    private void I0ACF605()
    {
        // The loop is do-while, so the body always runs once; a count of 0 wraps the byte to 255
        // and gives 256 passes.
        byte count = this.AD004B06.L4353F8E();
        do
        {
            F29A8F0A.PEAA23A2 firstOperand = this.KB89A51C.AE0693AA();
            // Complementing both operands and ORing them is a NAND of the two values, e.g. 12 and
            // 10 give ~(12 & 10) = -9.
            long firstLeft = ~this.KB89A51C.AE0693AA().I70C8989();
            long firstRight = ~firstOperand.I70C8989();
            this.KB89A51C.H80E5739(new F29A8F0A.G430389D(firstLeft | firstRight));
            short firstSlot = this.AD004B06.FA8BB421();
            // The slot is read after the result is pushed, so the stack now holds the NAND result
            // as well as the copied slot value.
            F29A8F0A.PEAA23A2 firstLocal = this.KB89A51C.HD0F6727(firstSlot);
            this.KB89A51C.H80E5739(firstLocal.J12218AC());
            count--;
        }
        while (count != 0);

        count = this.AD004B06.L4353F8E();
        do
        {
            short secondSlot = this.AD004B06.FA8BB421();
            F29A8F0A.PEAA23A2 secondLocal = this.KB89A51C.HD0F6727(secondSlot);
            F29A8F0A.PEAA23A2 secondCopy = secondLocal.J12218AC();
            // Here the slot value is read before the pop, so each pass combines its copy with the
            // value already on top.
            long secondLeft = ~this.KB89A51C.AE0693AA().I70C8989();
            long secondRight = ~secondCopy.I70C8989();
            this.KB89A51C.H80E5739(new F29A8F0A.G430389D(secondLeft | secondRight));
            count--;
        }
        while (count != 0);

        F29A8F0A.PEAA23A2 operand = this.KB89A51C.AE0693AA();
        long left = ~this.KB89A51C.AE0693AA().I70C8989();
        long right = ~operand.I70C8989();
        F29A8F0A.PEAA23A2 result = new F29A8F0A.G430389D(left | right);
        short target = this.AD004B06.FA8BB421();
        // The last NAND result is stored into the slot rather than pushed.
        this.KB89A51C.L89DBB34(target, result);
    }
    private void K50F71B5()
    {
        long value = this.AD004B06.K81FF8B6();
        this.KB89A51C.H80E5739(new F29A8F0A.G430389D(value));
    }
    private void BABA2530()
    {
        // The top value is popped and dropped; only the two values beneath it are combined.
        this.KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 operand = this.KB89A51C.AE0693AA();
        // This handler works on 32-bit values, unlike the 64-bit handlers above.
        int left = ~this.KB89A51C.AE0693AA().IBBB3532();
        int right = ~operand.IBBB3532();
        this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
    }
}
