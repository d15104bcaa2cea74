public partial class F29A8F0A {
    private void BFBC36A9() {
        double value = KB89A51C.AE0693AA().H21D4982();
        // True only when the double lies strictly within roughly the long range, where the cast
        // below holds it.
        bool inRange = value > -9.223372036854778E+18 && value < 9.223372036854776E+18;
        // Sends the truncated long with 0 if it was in range, otherwise with a fixed nonzero code.
        KB89A51C.H80E5739(new F29A8F0A.I8028D26(new F29A8F0A.G430389D((long)value), inRange ? 0 : 1815077826));
    }
}
