/*
 * Combines values taken from KB89A51C using bitwise NOT with AND or OR, wraps each result in
 * G430389D (long) or BF3E65B1 (int) and hands it to H80E5739; BE33E10B also uses counts and slot
 * numbers read from AD004B06.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;


public partial class F29A8F0A
{
  private void BE33E10B()
  {
    F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
    long a = ~KB89A51C.AE0693AA().I70C8989();
    long c = ~first.I70C8989();
    F29A8F0A.PEAA23A2 combined = new F29A8F0A.G430389D(a | c);
    a = ~KB89A51C.AE0693AA().I70C8989();
    c = ~combined.I70C8989();
    // With x and y the first two values taken and z the third, ~(~x | ~y) is x & y, so this passes
    // x & y & ~z.
    KB89A51C.H80E5739(new F29A8F0A.G430389D(a & c));

    byte count = AD004B06.D82837BB();
    do
    {
      short index = AD004B06.I781F008();
      F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
      KB89A51C.H80E5739(local.J12218AC());
      // The byte count runs a do-while, so the body runs at least once, and a starting count of 0
      // wraps to 255, giving 256 passes.
      count--;
    }
    while (count != 0);

    count = AD004B06.D82837BB();
    do
    {
      F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
      a = ~KB89A51C.AE0693AA().I70C8989();
      c = ~top.I70C8989();
      // ~x & ~y equals ~(x | y), the NOR of the two values taken.
      KB89A51C.H80E5739(new F29A8F0A.G430389D(a & c));
      count--;
    }
    while (count != 0);

    short resultSlot = -2;
    F29A8F0A.PEAA23A2 result = KB89A51C.AE0693AA();
    KB89A51C.L89DBB34(resultSlot, result);
    KB89A51C.AE0693AA();

    short savedSlot = -1;
    F29A8F0A.PEAA23A2 saved = KB89A51C.HD0F6727(savedSlot).J12218AC();
    a = ~KB89A51C.AE0693AA().I70C8989();
    c = ~saved.I70C8989();
    // ~v | ~saved equals ~(v & saved), the NAND of the taken value and the one read from slot -1.
    KB89A51C.H80E5739(new F29A8F0A.G430389D(a | c));

    short lastIndex = AD004B06.I781F008();
    F29A8F0A.PEAA23A2 last = KB89A51C.HD0F6727(lastIndex);
    KB89A51C.H80E5739(last.J12218AC());
  }

  private void C3B0AE38()
  {
    F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
    int a = ~KB89A51C.AE0693AA().IBBB3532();
    int c = ~top.IBBB3532();
    F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(a & c);
    byte shiftCount = 31;
    F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(shiftCount);
    uint value = combined.C52F8EA1();
    c = shift.IBBB3532();
    // If the shift object yields 31, only the top bit of the NOR is left, giving 1 exactly when
    // both inputs are non-negative.
    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)value >>> (c & 31)));
  }
}
