public partial class F29A8F0A {
    private void OF0DCE3B() {
        F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(-2);
        F29A8F0A.PEAA23A2 shiftSource = slot.J12218AC();
        uint value = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftSource.IBBB3532();
        // The >>> operator fills with zero bits, so a negative cast value is not sign-extended,
        // and the count is masked to 0–31: 0x80000000 shifted by 33 gives 0x40000000.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)value >>> (shift & 31)));
    }
    private void L70F86AF() {
        // The three AD004B06 reads run in order: byte, then short, then int.
        byte raw = AD004B06.I0B8C49A();
        F29A8F0A.PEAA23A2 item = new F29A8F0A.LFA9FE92(raw);
        short index = AD004B06.G3B02E80();
        KB89A51C.L89DBB34(index, item);
        int operand = AD004B06.O0096E95();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(operand));
    }
}
