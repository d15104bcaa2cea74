public partial class F29A8F0A
{
  private void MA155D26()
  {
    int value = this.AD004B06.H789B4B9();
    new BF3E65B1(value);
    byte constant = 6;
    PEAA23A2 byteValue = new LFA9FE92(constant);
    value = this.AD004B06.H789B4B9();
    PEAA23A2 first = new D6292AA6(I6BBFA37(value));
    PEAA23A2 wrapper = new E189C284(first.O49ED917(), this);
    wrapper.HCA004A9(byteValue);
    value = this.AD004B06.H789B4B9();
    PEAA23A2 second = new D6292AA6(I6BBFA37(value));
    short slot = 0;
    this.KB89A51C.L89DBB34(slot, second);
  }

  private void I438B93C()
  {
    PEAA23A2 right = this.KB89A51C.AE0693AA();
    // The left operand sits below the right one, so the right is popped first; ~a & ~b is NOR of
    // the two ints.
    int leftBits = ~this.KB89A51C.AE0693AA().IBBB3532();
    int rightBits = ~right.IBBB3532();
    this.KB89A51C.H80E5739(new BF3E65B1(leftBits & rightBits));
    int constant = this.AD004B06.H02728A5();
    this.KB89A51C.H80E5739(new BF3E65B1(constant));
  }

  private void D416A38E()
  {
    byte count = this.AD004B06.PB8154AE();
    // do-while runs the body at least once, so a count of 0 wraps the byte and repeats 256 times
    // rather than none.
    do
    {
      PEAA23A2 right = this.KB89A51C.AE0693AA();
      // ~a | ~b is NAND; each pass folds the top two longs into one, shrinking the stack by one.
      long leftBits = ~this.KB89A51C.AE0693AA().I70C8989();
      long rightBits = ~right.I70C8989();
      this.KB89A51C.H80E5739(new G430389D(leftBits | rightBits));
    }
    while (--count != 0);

    short slot = this.AD004B06.H3AEFF83();
    PEAA23A2 stored = this.KB89A51C.AE0693AA();
    this.KB89A51C.L89DBB34(slot, stored);
    // The value under the stored one is popped and discarded, so two entries leave the stack here.
    this.KB89A51C.AE0693AA();

    count = this.AD004B06.PB8154AE();
    do
    {
      slot = this.AD004B06.H3AEFF83();
      PEAA23A2 local = this.KB89A51C.HD0F6727(slot);
      // A copy of the slot's value is pushed, so later changes to the stack entry leave the slot
      // untouched.
      this.KB89A51C.H80E5739(local.J12218AC());
    }
    while (--count != 0);

    PEAA23A2 operand = this.KB89A51C.AE0693AA();
    // Same NOR as before, on long operands, with the left operand taken from below the right.
    long first = ~this.KB89A51C.AE0693AA().I70C8989();
    long second = ~operand.I70C8989();
    this.KB89A51C.H80E5739(new G430389D(first & second));

    slot = this.AD004B06.H3AEFF83();
    PEAA23A2 copy = this.KB89A51C.HD0F6727(slot).J12218AC();
    first = ~this.KB89A51C.AE0693AA().I70C8989();
    second = ~copy.I70C8989();
    this.KB89A51C.H80E5739(new G430389D(first | second));

    count = this.AD004B06.PB8154AE();
    do
    {
      slot = this.AD004B06.H3AEFF83();
      PEAA23A2 local = this.KB89A51C.HD0F6727(slot);
      this.KB89A51C.H80E5739(local.J12218AC());
    }
    while (--count != 0);

    operand = this.KB89A51C.AE0693AA();
    first = ~this.KB89A51C.AE0693AA().I70C8989();
    second = ~operand.I70C8989();
    this.KB89A51C.H80E5739(new G430389D(first & second));

    slot = this.AD004B06.H3AEFF83();
    copy = this.KB89A51C.HD0F6727(slot).J12218AC();
    // Operand order is swapped from the block above; NAND is symmetric, so the result is the same.
    second = ~this.KB89A51C.AE0693AA().I70C8989();
    first = ~copy.I70C8989();
    this.KB89A51C.H80E5739(new G430389D(second | first));
  }

  private void O4BCAB08()
  {
    byte count = this.AD004B06.GE12518A();
    do
    {
      PEAA23A2 right = this.KB89A51C.AE0693AA();
      int leftBits = ~this.KB89A51C.AE0693AA().IBBB3532();
      int rightBits = ~right.IBBB3532();
      this.KB89A51C.H80E5739(new BF3E65B1(leftBits | rightBits));
    }
    while (--count != 0);

    short slot = -2;
    PEAA23A2 stored = this.KB89A51C.AE0693AA();
    this.KB89A51C.L89DBB34(slot, stored);
    this.KB89A51C.AE0693AA();

    slot = -3;
    stored = this.KB89A51C.AE0693AA();
    this.KB89A51C.L89DBB34(slot, stored);
  }

  private void O8333B2F()
  {
    byte value = this.AD004B06.MC8B1930();
    // The cast to sbyte sign-extends, so a read byte of 0xFF pushes -1.
    this.KB89A51C.H80E5739(new IB9D9A21((sbyte) value));
  }
}
