/*
 * Supplies fixed values for WINNER and NUM PLAYERS; other parameter names return null.
 */
namespace I2.Loc
{
    public class GlobalParametersExample : RegisterGlobalParameters
	{
		public override string GetParameterValue(string ParamName)
		{
			if (ParamName == "WINNER")
				return "Alex";
			
			if (ParamName == "NUM PLAYERS")
				return 5.ToString();

			return null;
		}
	}
}
