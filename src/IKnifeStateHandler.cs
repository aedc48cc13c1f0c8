/*
 * Gives a knife state access to its controller, move settings and view, and lets it switch to
 * another KnifeStateID through SetState.
 */
namespace SydaTia.Game
{
    public interface IKnifeStateHandler
    {
        KnifeController GetController();

        KnifeController.KnifeMoveParam GetMoveParam();

        KnifeView GetView();

        void SetState(KnifeStateID stateId);
    }

    public enum KnifeStateID
    {
        None,
        MoveDown,
        MoveUp,
        MoveForward,
        MoveBack,
        Delay,
        MoveOut,
        MoveIn,
    }
}
