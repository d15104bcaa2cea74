public partial class DecoupledAuth
{
}
