/*
 * Declares countdown callback signatures: a tick receives the remaining milliseconds and finish
 * receives nothing.
 */
namespace ServerPlus
{
    public delegate void TickEvent(long millisUntilFinished);
    public delegate void FinishEvent();
}
