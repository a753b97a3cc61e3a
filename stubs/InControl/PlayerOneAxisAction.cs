// Stand-in for InControl.PlayerOneAxisAction: one axis made of a negative and a positive action.
namespace InControl
{
    public class PlayerOneAxisAction
    {
        private readonly PlayerAction m_negative;
        private readonly PlayerAction m_positive;

        internal PlayerOneAxisAction(PlayerAction p_negative, PlayerAction p_positive)
        {
            m_negative = p_negative;
            m_positive = p_positive;
        }

        /// <summary>From -1 (negative held) to 1 (positive held); 0 with both or neither.</summary>
        public float Value
        {
            get { return m_positive.Value - m_negative.Value; }
        }
    }
}
