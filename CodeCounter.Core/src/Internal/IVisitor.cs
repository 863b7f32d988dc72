/*
 * Visitors get one Visit overload per element type, chosen by overload resolution.
 */
using CodeCounter.Core.Internal.Elements;
namespace CodeCounter.Core.Internal
{
	public interface IVisitor
	{
        void Visit(FileElement element);
        void Visit(VSSElement element);
	}
}
