// Stand-in for Stan's Assets' TWResult: the outcome of a Twitter init, sign-in or post.
using SA.Common.Models;

public class TWResult : Result
{
	public TWResult(bool succeeded) : base(succeeded)
	{
	}
}
