namespace YGlobalDefinitions
{
	/// <summary>
	/// Created where the code reaches a state it does not expect; creating it reports that state
	/// through Utilities.AssertCondition.
	/// </summary>
	public class DebugAssert
	{
		public DebugAssert()
		{
			Utilities.AssertCondition(false, "Unexpected state reached");
		}
	}
}
