/*
 * Like button: closes the like panel and records a store visit, which blocks later Android prompts
 * in CanvasRateScp. It then opens this app's store page, built from Application.identifier.
 */
using UnityEngine;

namespace Rate
{
    using StatisticScp = home.StatisticScp;

    public class LikeButtonScp : MonoBehaviour {
		public const string googleplayUrl = "https://play.google.com/store/apps/details?id={0}";
		public void Click(){
			//提交
			CanvasRateScp canvasRateScp = transform.parent.parent.GetComponent<CanvasRateScp> ();
			canvasRateScp.OffOuterRate ();
			StatisticScp.RecordRateOuter();
			string playStoreUrl = string.Format(googleplayUrl, Application.identifier);
			Application.OpenURL (playStoreUrl);
		}
	}
}
