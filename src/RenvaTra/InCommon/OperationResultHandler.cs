using System.Collections.Generic;

namespace RenvaTra.InCommon
{
	/// <summary>
	/// Collects the errors an operation reports, such as elements a validation could not find.
	/// </summary>
	public class OperationResultHandler
	{
		public List<string> errors = new List<string>();

		public void AddError(string pMessage)
		{
			errors.Add(pMessage);
		}
	}
}
