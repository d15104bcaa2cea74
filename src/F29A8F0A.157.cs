public partial class F29A8F0A {
   private void NC3E6694() {
      short index = -1;
      F29A8F0A.PEAA23A2 entry = KB89A51C.HD0F6727(index);
      F29A8F0A.PEAA23A2 copy = entry.J12218AC();
      // The copy is taken before AE0693AA is called, and ANDing the two inverted values gives
      // their bitwise NOR, since ~a & ~b equals ~(a | b).
      long left = ~KB89A51C.AE0693AA().I70C8989();
      long right = ~copy.I70C8989();
      KB89A51C.H80E5739(new F29A8F0A.G430389D(left & right));

      byte count = AD004B06.GD885A96();
      // The body runs before the test, so a count of 0 from GD885A96 wraps to 255 on the first
      // decrement and the loop runs 256 times; a count of 3 runs it 3 times.
      do {
         index = AD004B06.D5A301AF();
         entry = KB89A51C.HD0F6727(index);
         KB89A51C.H80E5739(entry.J12218AC());
         count--;
      } while (count != 0);

      F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
      right = ~KB89A51C.AE0693AA().I70C8989();
      left = ~top.I70C8989();
      // This is the NOR of two successive AE0693AA results; the next step inverts again and ORs,
      // giving the NAND of that NOR with a third result, since ~a | ~b equals ~(a & b).
      F29A8F0A.PEAA23A2 combined = new F29A8F0A.G430389D(right & left);
      right = ~KB89A51C.AE0693AA().I70C8989();
      left = ~combined.I70C8989();
      combined = new F29A8F0A.G430389D(right | left);
      index = AD004B06.D5A301AF();
      KB89A51C.L89DBB34(index, combined);

      index = -1;
      entry = KB89A51C.HD0F6727(index);
      copy = entry.J12218AC();
      left = ~KB89A51C.AE0693AA().I70C8989();
      right = ~copy.I70C8989();
      F29A8F0A.PEAA23A2 masked = new F29A8F0A.G430389D(left & right);
      byte operand = AD004B06.GD885A96();
      F29A8F0A.PEAA23A2 loaded = new F29A8F0A.LFA9FE92(operand);
      right = ~masked.I70C8989();
      left = ~loaded.I70C8989();
      // ~masked | ~loaded equals ~(masked & loaded), the NAND of the NOR above with the LFA9FE92
      // value built from the byte operand.
      KB89A51C.H80E5739(new F29A8F0A.G430389D(right | left));

      index = AD004B06.D5A301AF();
      entry = KB89A51C.HD0F6727(index);
      copy = entry.J12218AC();
      right = ~KB89A51C.AE0693AA().I70C8989();
      left = ~copy.I70C8989();
      // This is the NAND of the AE0693AA value and a copy of the entry at the index from D5A301AF,
      // written back with L89DBB34 at index -1 rather than passed to H80E5739.
      combined = new F29A8F0A.G430389D(right | left);
      index = -1;
      KB89A51C.L89DBB34(index, combined);

      sbyte step = -1;
      F29A8F0A.PEAA23A2 increment = new F29A8F0A.IB9D9A21(step);
      int first = KB89A51C.AE0693AA().IBBB3532();
      int second = increment.IBBB3532();
      KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first + second));

      index = -1;
      entry = KB89A51C.HD0F6727(index);
      KB89A51C.H80E5739(entry.J12218AC());

      second = AD004B06.H02728A5();
      KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(second));

      index = AD004B06.D5A301AF();
      entry = KB89A51C.HD0F6727(index);
      copy = entry.J12218AC();
      second = ~KB89A51C.AE0693AA().IBBB3532();
      first = ~copy.IBBB3532();
      KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(second & first));
   }

   private void MF0F7CBF() {
      F29A8F0A.PEAA23A2 operand = KB89A51C.AE0693AA();
      // The wrapper holds the first AE0693AA result's O49ED917 value and this instance, and a
      // second AE0693AA call supplies the value given to HCA004A9, so the two calls must keep this
      // order.
      F29A8F0A.PEAA23A2 wrapper = new F29A8F0A.E189C284(operand.O49ED917(), this);
      F29A8F0A.PEAA23A2 target = wrapper;
      operand = KB89A51C.AE0693AA();
      target.HCA004A9(operand);
   }

   private void B11F921A() {
      short index = -1;
      F29A8F0A.PEAA23A2 entry = KB89A51C.HD0F6727(index);
      F29A8F0A.PEAA23A2 copy = entry.J12218AC();
      int popped = ~KB89A51C.AE0693AA().IBBB3532();
      int peeked = ~copy.IBBB3532();
      // ~a & ~b equals ~(a | b); that NOR is then added to a further AE0693AA value, not to either
      // operand used here.
      F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(popped & peeked);
      peeked = KB89A51C.AE0693AA().IBBB3532();
      popped = combined.IBBB3532();
      KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(peeked + popped));
   }
}
