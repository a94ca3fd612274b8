/// <summary>
/// Treats a status code as an error when code/100 is 4 or 5, so 404 and 599 count but 399 and 600
/// do not.
/// </summary>
public static class AppHelper
{
	public static bool IsServerCodeError(int code)
	{
		if (code/100 == 4 || code/100 == 5)
		{
			return true;
		}
		return false;
	}
}
