// Stand-in for Stan's Assets' result template (SA.Foundation.Templates): whether a service call succeeded.
namespace SA.Foundation.Templates
{
	public class SA_Result
	{
		public SA_Result(bool succeeded) { IsSucceeded = succeeded; }

		public bool IsSucceeded { get; private set; }
	}
}
