/*
 * Callback signature taking a visited element together with a StatResult.
 */
using CodeCounter.Core.Common;
namespace CodeCounter.Core.Internal
{
	public delegate void VisitHandler(IElement element, StatResult result);
}
