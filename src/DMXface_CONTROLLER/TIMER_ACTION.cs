/*
 * The timer action requested: none as the zero default, set, or reset.
 */
namespace DMXface_CONTROLLER
{
    public enum TIMER_ACTION
    {
        NoAction = 0,
        TimerSet,
        TimerReset
    }
}
