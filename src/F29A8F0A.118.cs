using System;

public partial class F29A8F0A
{
    private void PushDoubleConstant()
    {
        long bits = AD004B06.K81FF8B6();
        KB89A51C.H80E5739(new B00EB423(BitConverter.Int64BitsToDouble(bits)));
    }
}
