public partial class F29A8F0A
{
    private void O7275192()
    {
        F29A8F0A.PEAA23A2 target;
        target = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 argument;
        // A second AE0693AA call supplies the argument handed to the first result's HCA004A9.
        argument = KB89A51C.AE0693AA();
        target.HCA004A9(argument);
        // Two more AE0693AA calls follow, and their results are discarded.
        KB89A51C.AE0693AA();
        KB89A51C.AE0693AA();
    }
}
