// Stand-in for Stan's Assets' SA.Common.Models.Result: the outcome of a plug-in call (IsSucceeded).
namespace SA.Common.Models
{
	public class Result
	{
		private readonly bool succeeded;

		public Result(bool succeeded)
		{
			this.succeeded = succeeded;
		}

		public bool IsSucceeded
		{
			get { return succeeded; }
		}
	}
}
