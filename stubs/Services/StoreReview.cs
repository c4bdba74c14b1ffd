// Stand-in for the store-review service (RateMgr): the request is logged.
namespace Qarth
{
    public class RateMgr : TMonoSingleton<RateMgr>
    {
        public void RequestReview()
        {
            Log.i("[store review] review requested");
        }
    }
}
