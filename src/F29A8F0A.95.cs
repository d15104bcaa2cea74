public partial class F29A8F0A
{
   private void FC8D5937()
   {
      int constant = AD004B06.I0B3001D();
      KB89A51C.H80E5739(new BF3E65B1(constant));
      byte count = AD004B06.K6333086();
      // The body runs before the count is checked, so a count of zero wraps the byte and runs the
      // loop 256 times.
      do
      {
         short slot = AD004B06.K42FE93E();
         PEAA23A2 local = KB89A51C.HD0F6727(slot);
         KB89A51C.H80E5739(local.J12218AC());
         count--;
      }
      while (count != 0);
      PEAA23A2 top = KB89A51C.AE0693AA();
      // By De Morgan, ~a & ~b equals ~(a | b), so val holds the NOR of the two popped values.
      int left = ~KB89A51C.AE0693AA().IBBB3532();
      int right = ~top.IBBB3532();
      PEAA23A2 val = new BF3E65B1(left & right);
      // This pushes ~c | (a | b), where c is the third popped value, because ~val undoes the NOR.
      left = ~KB89A51C.AE0693AA().IBBB3532();
      right = ~val.IBBB3532();
      KB89A51C.H80E5739(new BF3E65B1(left | right));
      short key = AD004B06.K42FE93E();
      PEAA23A2 copy = KB89A51C.HD0F6727(key).J12218AC();
      right = ~KB89A51C.AE0693AA().IBBB3532();
      left = ~copy.IBBB3532();
      val = new BF3E65B1(right & left);
      // The sum wraps on overflow, as unchecked int addition does by default.
      right = KB89A51C.AE0693AA().IBBB3532();
      left = val.IBBB3532();
      PEAA23A2 sum = new BF3E65B1(right + left);
      key = AD004B06.K42FE93E();
      KB89A51C.L89DBB34(key, sum);
      int token = AD004B06.I0B3001D();
      PEAA23A2 target = new D6292AA6(I6BBFA37(token));
      PEAA23A2 reference = new E189C284(target.O49ED917(), this);
      reference.HCA004A9(KB89A51C.AE0693AA());
   }
   private void LD01388D()
   {
      byte repeat = AD004B06.GD885A96();
      do
      {
         short key = AD004B06.D5A301AF();
         PEAA23A2 local = KB89A51C.HD0F6727(key);
         KB89A51C.H80E5739(new J7BCC4B5(local));
         key = AD004B06.D5A301AF();
         local = KB89A51C.HD0F6727(key);
         KB89A51C.H80E5739(local.J12218AC());
         key = AD004B06.D5A301AF();
         PEAA23A2 copy = KB89A51C.HD0F6727(key).J12218AC();
         int token = AD004B06.H02728A5();
         PEAA23A2 target = new D6292AA6(I6BBFA37(token));
         PEAA23A2 field = new G22973B1(target.O49ED917(), copy);
         // The value and the copied instance are popped first, then the extra entry is discarded,
         // so each pass leaves the stack as it found it.
         field.HCA004A9(KB89A51C.AE0693AA());
         KB89A51C.AE0693AA();
         repeat--;
      }
      while (repeat != 0);
   }
   private void HF9C3281()
   {
      short key = AD004B06.D5A301AF();
      PEAA23A2 local = KB89A51C.HD0F6727(key);
      KB89A51C.H80E5739(local.J12218AC());
      int token = AD004B06.H02728A5();
      KB89A51C.H80E5739(new D6292AA6(I6BBFA37(token)));
   }
}
