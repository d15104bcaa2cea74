/*
 * Wraps the integer returned by AD004B06.MA8FE9B1 in a new BF3E65B1 and passes it to
 * KB89A51C.H80E5739.
 */
#nullable disable
public partial class F29A8F0A
{
    private void JE9A388D()
    {
        int num = AD004B06.MA8FE9B1();
        KB89A51C.H80E5739(new BF3E65B1(num));
    }
}
