public partial class F29A8F0A {
    /// <summary>
    /// Reads a short index, looks up its value, then passes it back wrapped in a new object.
    /// </summary>
    private void KCBEE215() {
        F29A8F0A.PEAA23A2 value;
        short index = AD004B06.H3AEFF83();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(new F29A8F0A.J7BCC4B5(value));
    }
}
