// Stand-in for SmoothMoves.UserTriggerEvent (SmoothMoves bone animation, not available here).
namespace SmoothMoves
{
    public class UserTriggerEvent
    {
        public string tag;
    }
}
