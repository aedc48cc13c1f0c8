// Stand-in for the Ixberex framework's UI: the framework's panel ids and the back-key result.
namespace Ixberex
{
    public enum EngineUI
    {
        MaskPanel,
        FloatMessagePanel,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        ColorFadeTransition,
        RatePanel,
    }

    public enum SDKUI
    {
        CreditsTopEntryPanel,
        CreditsExchangePanel,
        CreditsMainPanel,
        CreditsPopPrizePanel,
        CreditsPopRecordPanel,
        CreditsWheelPanel,
        CreditsJackpotPanel,
        CreditsJackpotPopPanel,
        CreditsWithdrawPanel,
        AdDisplayer,
        OfficialVersionAdPanel,
    }

    public enum BackKeyCodeResult
    {
        // The panel did not handle the back key; it goes on to the panel below.
        NONE,
        // The panel handled the back key.
        PROCESS,
    }
}
