namespace CodeCounter.Core.Parser
{
	/// <summary>
	/// ParserFactory 的摘要说明。
	/// </summary>
	public class ParserFactory
	{
		/// <summary>
		/// Holds no state and creates nothing; parsers are created in Configuration.
		/// </summary>
		public ParserFactory()
		{
		}
	}
}
