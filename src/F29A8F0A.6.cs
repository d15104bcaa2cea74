public partial class F29A8F0A {
    private void O98727A2() {
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        int a = ~KB89A51C.AE0693AA().IBBB3532();
        // ~x & ~y equals ~(x | y), so this pushes the NOR of the two popped values, for example
        // 0b1010 and 0b0110 give ~0b1110.
        int e = ~first.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(a & e));
        byte count = AD004B06.D82837BB();
        // A do-while runs at least once, so a stored count of 0 wraps to 255 and pushes 256
        // locals.
        do {
            short index = AD004B06.I781F008();
            F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        } while (count != 0);
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        e = KB89A51C.AE0693AA().IBBB3532();
        a = right.IBBB3532();
        // The first value popped is the top of the stack; addition does not depend on the order.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(e + a));
        count = AD004B06.D82837BB();
        do {
            short index = AD004B06.I781F008();
            F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        } while (count != 0);
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        a = ~KB89A51C.AE0693AA().IBBB3532();
        e = ~top.IBBB3532();
        F29A8F0A.PEAA23A2 value = new F29A8F0A.BF3E65B1(a & e);
        byte operand = AD004B06.D82837BB();
        F29A8F0A.PEAA23A2 amount = new F29A8F0A.LFA9FE92(operand);
        uint bits = value.C52F8EA1();
        a = amount.IBBB3532();
        // Because >>> is a logical shift, zeros fill from the left, so 0x80000000 >>> 31 gives 1.
        // Masking the count with 31 keeps it within 0..31.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)bits >>> (a & 31)));
    }
    private void H887E19C() {
        int id = AD004B06.D7B97530();
        F29A8F0A.PEAA23A2 item = new F29A8F0A.D6292AA6(I6BBFA37(id));
        F29A8F0A.PEAA23A2 wrapper = new F29A8F0A.E189C284(item.O49ED917(), this);
        F29A8F0A.PEAA23A2 value = wrapper.AC13D431();
        id = AD004B06.D7B97530();
        item = new F29A8F0A.D6292AA6(I6BBFA37(id));
        F29A8F0A.PEAA23A2 target = new F29A8F0A.E189C284(item.O49ED917(), this);
        target.HCA004A9(value);
    }
}
