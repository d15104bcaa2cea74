public partial class F29A8F0A {
    private void DB0F9829() {
        int a = AD004B06.NA1F7235();
        // Converts a through I6BBFA37, wraps it in D6292AA6, and passes that to H80E5739.
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(a)));
    }
}
