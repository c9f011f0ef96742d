/*
 * Skip button on the like panel: records a skip and closes that panel through the CanvasRateScp
 * two levels up.
 */
using UnityEngine;

namespace Rate
{
    using StatisticScp = home.StatisticScp;

    public class SkipButtonScp : MonoBehaviour {
		public void Click(){
			StatisticScp.RecordRateSkip();
			CanvasRateScp canvasRateScp = transform.parent.parent.GetComponent<CanvasRateScp> ();
			canvasRateScp.OffOuterRate ();
		}
	}
}
