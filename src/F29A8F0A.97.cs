public partial class F29A8F0A {
    /// <summary>
    /// Takes two PEAA23A2 values from KB89A51C in order, pushes a G22973B1 built from the first's
    /// O49ED917 result and the second, then pushes a D6292AA6 wrapping I6BBFA37 of a token from
    /// AD004B06.
    /// </summary>
    private void PushElementAndToken(){
        short seed;
        F29A8F0A.PEAA23A2 first=KB89A51C.AE0693AA();
        uint check;
        F29A8F0A.PEAA23A2 second=KB89A51C.AE0693AA();
        seed=23480;
        do {
            KB89A51C.H80E5739(new F29A8F0A.G22973B1(first.O49ED917(),second));
            // With seed 23480, which is even, seed&1 is 0, so check is 0 and the loop condition
            // works out to 0; the body therefore runs exactly once.
            check=(uint)((seed&((uint)(-seed)>(uint)seed?1:0))*((seed>>>16)-414365363>>seed));
        } while(((4126863560u%~check==(check|1131055943u)?1:0)&1270760222<<seed)!=0);
        int token=AD004B06.NF36CCA6();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(token)));
    }
}
