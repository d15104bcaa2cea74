/*
 * Takes two values from KB89A51C, combines them with G430389D.N722EC28 and hands the result to
 * KB89A51C.H80E5739.
 */
using System;







public partial class F29A8F0A {
   private void PAA2843B() {
      F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();

      SByte guard;

      F29A8F0A.PEAA23A2 left = KB89A51C.AE0693AA();

      guard = -85;
      // The body always runs once. Since guard never changes, the condition gives the same answer
      // on every pass.
      do {
         KB89A51C.H80E5739(F29A8F0A.G430389D.N722EC28(left, right));
      }
      while ((UInt32) (-1002732143 >>> guard - guard * guard) > (UInt32) ~(guard * -1491193189 ^ guard + guard));
   }
}
