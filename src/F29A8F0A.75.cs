public partial class F29A8F0A
{
    private void PushSignBit()
    {
        byte shiftBits = 31;
        F29A8F0A.PEAA23A2 shiftCount = new F29A8F0A.LFA9FE92(shiftBits);
        uint value = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftCount.IBBB3532();
        // Since >>> fills with zeros even on an int, a shift of 31 leaves only value's top bit: 0
        // or 1.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)value >>> (shift & 31)));
    }
}
