/*
 * Hands out a new RequestBuilder on every call; no builder is shared.
 */
namespace CHNet
{
	public static class RequestFactory
	{
		public static RequestBuilder Create()
		{
			return new RequestBuilder();
		}
	}
}
