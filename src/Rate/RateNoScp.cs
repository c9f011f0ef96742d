/*
 * No button on the rating panel: records a skip, hides the panel and runs the callback given to
 * RateScp.ShowRate.
 */
using UnityEngine;

namespace Rate
{
    using StatisticScp = home.StatisticScp;

    public class RateNoScp : MonoBehaviour {
		//提交统计，关闭窗口
		public void Click(){
			StatisticScp.RecordRateSkip ();
			RateScp.OffRate ();
			RateScp.rateShowHandler.Invoke ();
		}
	}
}
