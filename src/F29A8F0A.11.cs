public partial class F29A8F0A {
    /// <summary>
    /// Fetches two values from KB89A51C, passes the second to the first's HCA004A9, then fetches
    /// and discards a third.
    /// </summary>
    private void E580091A() {
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 next = KB89A51C.AE0693AA();
        top.HCA004A9(next);
        KB89A51C.AE0693AA();
    }
}
