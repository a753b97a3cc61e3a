// Stand-in for InControl.PlayerActionSet: a set of named actions.
namespace InControl
{
    public abstract class PlayerActionSet
    {
        protected PlayerAction CreatePlayerAction(string p_name)
        {
            return new PlayerAction();
        }
    }
}
