/*
 * An activity with no behaviour of its own beyond Activity's.
 */
using Android.App;

namespace ServerPlus
{
    [Activity(Label = "ModeActivity")]
    public class ModeActivity : Activity
    {
    }
}
