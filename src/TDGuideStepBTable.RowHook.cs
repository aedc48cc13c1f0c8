/*
 * An empty per-row hook that the guide step table parser calls after each row.
 */
namespace SydaTia.Game
{
	public static partial class TDGuideStepBTable
	{
	    private static void CompleteRowAdd(TDGuideStepB tdData)
	    {
	    }
	}
}
