/*
 * Declares a protocol class that holds no state and has an empty constructor.
 */
namespace DorvoZa.Identity
{
    public class XpProtocol
    {
        public XpProtocol()
        {

        }
    }
}
