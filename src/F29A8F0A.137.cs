public partial class F29A8F0A
{
    // Pops a value and pushes the bitwise NOR of it with the value held in slot -3.
    private void NorWithSlot()
    {
        var slotValue = KB89A51C.HD0F6727(-3).J12218AC();
        var left = ~KB89A51C.AE0693AA().IBBB3532();
        var right = ~slotValue.IBBB3532();
        // ~a & ~b equals ~(a | b), which is NOR. For example, for 1100 and 1010 the result in
        // those four bits is 0001.
        KB89A51C.H80E5739(new BF3E65B1(left & right));
    }
}
