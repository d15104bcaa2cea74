    public partial class F29A8F0A
    {
    }
