public partial class F29A8F0A
{
  /// <summary>
  /// Reads its operands from AD004B06 in sequence, so those reads must keep their order. Each pair
  /// of pops below pushes ~a &amp; ~b, which is the NOR of the two values.
  /// </summary>
  private void D628A01D()
  {
    // A do-while on a byte means a count of 0 wraps to 255 at the decrement and runs the body 256
    // times, not zero times.
    byte count = AD004B06.PB8154AE();
    do
    {
      PEAA23A2 top = KB89A51C.AE0693AA();
      int second = ~KB89A51C.AE0693AA().IBBB3532();
      int first = ~top.IBBB3532();
      // Example: 0b1100 and 0b1010 give ~0b1110, so the low four bits become 0001.
      KB89A51C.H80E5739(new BF3E65B1(second & first));
      count--;
    }
    while (count != 0);

    short local = AD004B06.H3AEFF83();
    PEAA23A2 stored = KB89A51C.AE0693AA();
    KB89A51C.L89DBB34(local, stored);

    byte smallConstant = AD004B06.PB8154AE();
    // The byte is reinterpreted as signed, so 0xFF adds -1 rather than 255.
    PEAA23A2 addend = new IB9D9A21((sbyte)smallConstant);
    int value = KB89A51C.AE0693AA().IBBB3532();
    int offset = addend.IBBB3532();
    KB89A51C.H80E5739(new BF3E65B1(value + offset));

    PEAA23A2 firstTemporary = KB89A51C.HD0F6727(-1).J12218AC();
    PEAA23A2 mask = new BF3E65B1(AD004B06.NA1F7235());
    int temporaryBits = ~firstTemporary.IBBB3532();
    int maskBits = ~mask.IBBB3532();
    // ~t | ~m equals ~(t & m), the NAND of the slot value and the operand.
    KB89A51C.H80E5739(new BF3E65B1(temporaryBits | maskBits));

    local = AD004B06.H3AEFF83();
    PEAA23A2 loaded = KB89A51C.HD0F6727(local).J12218AC();
    int poppedBits = ~KB89A51C.AE0693AA().IBBB3532();
    int loadedBits = ~loaded.IBBB3532();
    KB89A51C.H80E5739(new BF3E65B1(poppedBits & loadedBits));

    KB89A51C.H80E5739(new BF3E65B1(AD004B06.NA1F7235()));

    PEAA23A2 thirdTemporary = KB89A51C.HD0F6727(-3);
    KB89A51C.H80E5739(thirdTemporary.J12218AC());
  }

  /// <summary>
  /// Pushes 1 when the popped value has its sign bit set and 0 otherwise, because &gt;&gt;&gt;
  /// fills with zeros. For example, 0x80000000 gives 1 and 5 gives 0.
  /// </summary>
  private void M12B17B1()
  {
    PEAA23A2 shiftAmount = new LFA9FE92(31);
    uint value = KB89A51C.AE0693AA().C52F8EA1();
    int shift = shiftAmount.IBBB3532();
    KB89A51C.H80E5739(new BF3E65B1((int)value >>> shift));
  }

  private void N4B59E02()
  {
    // The same rule applies here: a count of 0 means 256 iterations, this time as 64-bit NOR.
    byte count = AD004B06.K117B20B();
    do
    {
      PEAA23A2 top = KB89A51C.AE0693AA();
      long second = ~KB89A51C.AE0693AA().I70C8989();
      long first = ~top.I70C8989();
      KB89A51C.H80E5739(new G430389D(second & first));
      count--;
    }
    while (count != 0);

    // Pushes the slot named by each operand, in operand order.
    count = AD004B06.K117B20B();
    do
    {
      short local = AD004B06.D9859B23();
      PEAA23A2 loaded = KB89A51C.HD0F6727(local);
      KB89A51C.H80E5739(loaded.J12218AC());
      count--;
    }
    while (count != 0);

    PEAA23A2 upper = KB89A51C.AE0693AA();
    long lowerBits = ~KB89A51C.AE0693AA().I70C8989();
    long upperBits = ~upper.I70C8989();
    PEAA23A2 combined = new G430389D(lowerBits & upperBits);

    long poppedBits = ~KB89A51C.AE0693AA().I70C8989();
    long combinedBits = ~combined.I70C8989();
    // The result is ~c & (a | b), where a and b are the first two values popped and c is the
    // third. It is stored to slot -2, not pushed.
    PEAA23A2 result = new G430389D(poppedBits & combinedBits);
    KB89A51C.L89DBB34(-2, result);
  }

  private void EF0AA53F()
  {
    PEAA23A2 top = KB89A51C.AE0693AA();
    int second = KB89A51C.AE0693AA().IBBB3532();
    int first = top.IBBB3532();
    // In an unchecked context the sum wraps, so int.MaxValue + 1 gives int.MinValue.
    KB89A51C.H80E5739(new BF3E65B1(second + first));

    PEAA23A2 temporary = KB89A51C.HD0F6727(-1);
    KB89A51C.H80E5739(temporary.J12218AC());

    short local = AD004B06.H3AEFF83();
    PEAA23A2 loaded = KB89A51C.HD0F6727(local).J12218AC();
    int poppedBits = ~KB89A51C.AE0693AA().IBBB3532();
    int loadedBits = ~loaded.IBBB3532();
    KB89A51C.H80E5739(new BF3E65B1(poppedBits & loadedBits));
  }
}
