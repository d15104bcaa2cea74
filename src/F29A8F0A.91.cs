public partial class F29A8F0A
{
    private void PushLocalCopy()
    {
        var slotIndex = AD004B06.FA8BB421();
        var storedValue = KB89A51C.HD0F6727(slotIndex);
        // Hands H80E5739 the J12218AC result of the stored value rather than the value itself.
        KB89A51C.H80E5739(storedValue.J12218AC());
        var operand = AD004B06.B60820A5();
        // The new BF3E65B1 is not kept, so only its constructor's effects matter.
        new BF3E65B1(operand);
    }
}
