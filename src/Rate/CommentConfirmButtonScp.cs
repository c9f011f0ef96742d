/*
 * Hides the comment-confirm panel that is this button's parent, then closes the like panel through
 * the CanvasRateScp two levels up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rate
{
    public class CommentConfirmButtonScp : MonoBehaviour {
		public void Click(){
			Transform commentConfirmImage = transform.parent;
			commentConfirmImage.gameObject.SetActive (false);
			CanvasRateScp canvasRateScp = transform.parent.parent.GetComponent<CanvasRateScp> ();
			canvasRateScp.OffOuterRate ();
		}
	}
}
