/*
 * Holds only a private constructor, so it cannot be instantiated.
 */
using CodeCounter.Core.Parser;
using CodeCounter.Core.Common;

namespace CodeCounter.Core.Utility
{
    public sealed class CommonFactory
    {
        private CommonFactory()
        {
        }
    }

}
