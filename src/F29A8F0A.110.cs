#nullable disable
public partial class F29A8F0A
{
  private void F8B99234()
  {
    short index = this.AD004B06.D5A301AF();
    this.KB89A51C.L89DBB34(index, this.KB89A51C.AE0693AA());
    short fixedSlot = 5;
    F29A8F0A.PEAA23A2 stored = this.KB89A51C.HD0F6727(fixedSlot).J12218AC();
    int token = this.AD004B06.H02728A5();
    F29A8F0A.PEAA23A2 expected = new F29A8F0A.D6292AA6(this.I6BBFA37(token));
    object actualType = stored.O49ED917();
    object expectedType = expected.O49ED917();
    int flag;
    // Both operands are typed object, so == compares references rather than calling Equals.
    if (actualType == expectedType)
      flag = 604220943;
    else if (actualType == null)
      flag = -1005203934;
    else
      flag = 0;
    F29A8F0A.PEAA23A2 flagValue = new F29A8F0A.BF3E65B1(flag);
    byte shiftCount = 3;
    F29A8F0A.PEAA23A2 shiftValue = new F29A8F0A.LFA9FE92(shiftCount);
    uint bits = flagValue.C52F8EA1();
    int shift = shiftValue.IBBB3532();
    // Masking with 31 keeps the shift in 0..31, and >>> fills with zeros. With flag 0 the result
    // is 0.
    this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int) bits >>> (shift & 31)));
    byte one = 1;
    this.KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(one));
    short scratchSlot = -1;
    F29A8F0A.PEAA23A2 scratch = this.KB89A51C.HD0F6727(scratchSlot).J12218AC();
    int left = ~this.KB89A51C.AE0693AA().IBBB3532();
    int right = ~scratch.IBBB3532();
    this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
    byte count = this.AD004B06.GD885A96();
    do
    {
      index = this.AD004B06.D5A301AF();
      this.KB89A51C.H80E5739(this.KB89A51C.HD0F6727(index).J12218AC());
    }
    while (--count != 0);
    count = this.AD004B06.GD885A96();
    do
    {
      F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
      left = ~this.KB89A51C.AE0693AA().IBBB3532();
      right = ~top.IBBB3532();
      // ~a & ~b equals ~(a | b), so this loop pushes the NOR of the top two values.
      this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
    }
    while (--count != 0);
    // The result is stored in slot -1 and then pushed again from that slot.
    this.KB89A51C.L89DBB34(scratchSlot, this.KB89A51C.AE0693AA());
    this.KB89A51C.H80E5739(this.KB89A51C.HD0F6727(scratchSlot).J12218AC());
  }
}
