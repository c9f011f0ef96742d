using UnityEngine;

namespace Rate
{
    using StatisticScp = home.StatisticScp;

    public class CommentButtonScp : MonoBehaviour {
		/// <summary>
		/// The comment is recorded so that Android stops offering the rate dialog even if the
		/// comment is never submitted.
		/// </summary>
		public void Click(){
			StatisticScp.RecordComment ();
			//提交
			CanvasRateScp canvasRateScp = transform.parent.parent.GetComponent<CanvasRateScp> ();
			canvasRateScp.ShowComment ();

			// A second record sets the same flag again; one record already blocks the Android prompt.
			StatisticScp.RecordComment ();//会计数，但统计一次已是足够
		}
	}
}
