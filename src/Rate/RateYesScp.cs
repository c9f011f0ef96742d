/*
 * Yes button on the rating panel: records a store visit and opens the store page. It then closes
 * the panel and runs the callback given to RateScp.ShowRate.
 */
using UnityEngine;

namespace Rate
{
    using StatisticScp = home.StatisticScp;

    public class RateYesScp : MonoBehaviour {
		public void Click(){
			StatisticScp.RecordRateOuter();
			string outerUrl = RateScp.GetOuterUrl(Application.identifier);
			Application.OpenURL (outerUrl);
			RateScp.OffRate();
			RateScp.rateShowHandler.Invoke();
        }
	}
}
