public partial class F29A8F0A
{
/// <summary>
/// Reads a byte, wraps it in LFA9FE92, and passes it to KB89A51C.H80E5739.
/// </summary>
private void PushByteConstant()
{
    byte value;
    short guard=default;
    if(~(-1114605677%~guard)!=0)
    {
        value=AD004B06.P125C2B0();
        KB89A51C.H80E5739(new LFA9FE92(value));
    }
}
}
