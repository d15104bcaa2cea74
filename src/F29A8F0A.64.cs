public partial class F29A8F0A {
   /// <summary>
   /// Takes two entries from KB89A51C and passes the second to the first's HCA004A9, then adds the
   /// J12218AC result of a slot and a BF3E65B1, using a short slot index and an int read in that
   /// order from AD004B06.
   /// </summary>
   private void M818F9B5() {
      F29A8F0A.PEAA23A2 target = this.KB89A51C.AE0693AA();
      F29A8F0A.PEAA23A2 value = this.KB89A51C.AE0693AA();
      target.HCA004A9(value);
      short slotIndex = this.AD004B06.FA8BB421();
      value = this.KB89A51C.HD0F6727(slotIndex);
      this.KB89A51C.H80E5739(value.J12218AC());
      int constant = this.AD004B06.B60820A5();
      this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(constant));
   }
}
