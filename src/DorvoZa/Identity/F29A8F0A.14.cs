using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;


public partial class F29A8F0A
{
}
