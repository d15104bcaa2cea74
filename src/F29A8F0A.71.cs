public partial class F29A8F0A
{
    private void B2B87999()
    {
      // The byte count from GD885A96 sets how many times the do-while body runs; it is decremented
      // after each pass.
      byte count = AD004B06.GD885A96();
      do
      {
        short index = AD004B06.D5A301AF();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
      }
      while (--count != 0);

      count = AD004B06.GD885A96();
      do
      {
        PEAA23A2 right = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int other = ~right.IBBB3532();
        // Pushes ~a & ~b, the bitwise NOR of the two values returned by AE0693AA; e.g. 5 and 3
        // give ~(5|3) = ~7 = -8.
        KB89A51C.H80E5739(new BF3E65B1(left & other));

        short index = AD004B06.D5A301AF();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());

        index = AD004B06.D5A301AF();
        PEAA23A2 copy = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        other = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & other));
      }
      while (--count != 0);

      PEAA23A2 top = KB89A51C.AE0693AA();
      int first = ~KB89A51C.AE0693AA().IBBB3532();
      int second = ~top.IBBB3532();
      PEAA23A2 result = new BF3E65B1(first & second);
      // Stores the final NOR result under index -2, which P805B685 later reads back through
      // HD0F6727.
      KB89A51C.L89DBB34((short)-2, result);
      // Takes one more value from AE0693AA and discards it.
      KB89A51C.AE0693AA();
    }
    private void P805B685()
    {
      PEAA23A2 right = KB89A51C.AE0693AA();
      int left = ~KB89A51C.AE0693AA().IBBB3532();
      int other = ~right.IBBB3532();
      // Pushes ~a | ~b, the bitwise NAND; e.g. 6 and 3 give ~(6&3) = ~2 = -3.
      KB89A51C.H80E5739(new BF3E65B1(left | other));

      short index = AD004B06.D9859B23();
      PEAA23A2 local = KB89A51C.HD0F6727(index);
      KB89A51C.H80E5739(local.J12218AC());

      PEAA23A2 scratch = KB89A51C.HD0F6727((short)-2).J12218AC();
      int sum = KB89A51C.AE0693AA().IBBB3532();
      int addend = scratch.IBBB3532();
      // Adds the value stored at index -2 to the top value and pushes the sum.
      KB89A51C.H80E5739(new BF3E65B1(sum + addend));
    }
    private void H2BE41A7()
    {
      int value = AD004B06.NA1F7235();
      PEAA23A2 constant = new BF3E65B1(value);
      int token = AD004B06.NA1F7235();
      PEAA23A2 member = new D6292AA6(I6BBFA37(token));
      PEAA23A2 target = new E189C284(member.O49ED917(), this);
      // Assigns the read integer constant through the member target built from the token and this
      // instance.
      target.HCA004A9(constant);
    }
    private void D23E9914()
    {
      PEAA23A2 increment = new LFA9FE92((byte)15);
      byte operand = AD004B06.GE12518A();
      PEAA23A2 value = new LFA9FE92(operand);
      long first = increment.I70C8989();
      long second = value.I70C8989();
      // Adds the fixed 15 to the operand as longs; e.g. operand 10 gives 25.
      KB89A51C.H80E5739(new G430389D(first + second));
    }
}
