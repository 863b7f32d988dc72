/*
 * Elements accept a visitor, which then dispatches on their concrete type.
 */
namespace CodeCounter.Core.Internal
{
	public interface IElement
	{
        void Accept(IVisitor visitor);
    }
}
