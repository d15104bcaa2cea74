public partial class F29A8F0A {
  private unsafe void LoadSingleConstantFromNF36CCA6() {
    int bits = AD004B06.NF36CCA6();
    // Reinterprets the int's raw bits as a float instead of converting its value.
    KB89A51C.H80E5739(new F29A8F0A.A9A4A8B4(*(float*)(&bits)));
  }
}
