public partial class F29A8F0A
{
   private void B338DC12()
   {
      F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
      // By De Morgan, ~a | ~b equals ~(a & b), so adding one yields -(a & b); for example, 6 and 3
      // give ~2 = -3, then -2.
      int left = ~KB89A51C.AE0693AA().IBBB3532();
      int right = ~second.IBBB3532();
      F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(left | right);
      F29A8F0A.PEAA23A2 one = new F29A8F0A.LFA9FE92((byte)1);
      left = combined.IBBB3532();
      right = one.IBBB3532();
      KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));

      // The 16-bit index selects a KB89A51C entry, whose J12218AC result is passed on.
      short index = AD004B06.H3AEFF83();
      F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
      KB89A51C.H80E5739(local.J12218AC());

      // The integer read here is wrapped unchanged and passed to H80E5739.
      int constant = AD004B06.NA1F7235();
      KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(constant));
   }
}
