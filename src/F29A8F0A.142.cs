public partial class F29A8F0A {
    private void PushInt64Operand() {
        long operand = AD004B06.O0BB4A92();
        // Wraps the long from AD004B06.O0BB4A92 in a G430389D and passes it to KB89A51C.H80E5739.
        KB89A51C.H80E5739(new F29A8F0A.G430389D(operand));
    }
}
