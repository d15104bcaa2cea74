public partial class F29A8F0A
{
    private sealed partial class KA28AD85 : FA10D89C
    {
        /// <summary>
        /// With H0B631B9 unset, returns J0B92A8A cast to int. Otherwise it first pops N73DBC82
        /// entries that match H0B631B9's IEB78E94 and have DA385111 of 43 or 151, then returns
        /// H0B631B9's LBBC8830.
        /// </summary>
        public override object J5AD6D19()
        {
            if (H0B631B9 == null)
            {
                return (int)J0B92A8A;
            }
            while (N73DBC82.OE017C0D() != 0 && N73DBC82.MFAB8A04().IEB78E94() == H0B631B9.IEB78E94() && (N73DBC82.MFAB8A04().DA385111() == 43 || N73DBC82.MFAB8A04().DA385111() == 151))
            {
                N73DBC82.J014381F();
            }
            int result = H0B631B9.LBBC8830();
            // Clearing H0B631B9 sends the next call back to the J0B92A8A branch.
            H0B631B9 = null;
            return result;
        }

        public unsafe long ND2DF61F()
        {
            // Reads eight bytes at J0B92A8A's mapped address, then advances it by 8 (16 becomes
            // 24).
            long value = *(long*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
            J0B92A8A += 8u;
            return value;
        }

        public unsafe long E8324F3A()
        {
            // Steps back 8 before reading, undoing one eight-byte advance.
            J0B92A8A -= 8u;
            return *(long*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
        }

        public unsafe long C3A5748E()
        {
            long value = *(long*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
            J0B92A8A += 8u;
            return value;
        }

        public unsafe long MF3A2510()
        {
            long result = *(long*)(void*)K0AB3E37.LC058F3D(J0B92A8A);
            J0B92A8A = J0B92A8A + 8u;
            return result;
        }
    }
}
