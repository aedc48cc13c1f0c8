namespace SydaTia.Game
{
    public enum StateEnum
    {
        None
    }

    /// <summary>
    /// The owner a StateMachineBase runs its states for.
    /// </summary>
    public class StateEntity
    {
    }

    public abstract class StateBase
    {
        public abstract StateEnum StateEnum { get; }

        public abstract void OnStateIn();

        public abstract void OnStateUpdate();

        public abstract void OnStateOut();
    }
}
