/*
 * Submits the comment step. Through the CanvasRateScp two levels up it opens the confirm panel,
 * then it hides the comment panel that is this button's parent.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rate
{
    public class CommentSureButtonScp : MonoBehaviour {
		public void Click(){
			Text text = GameObject.Find("CommentInputField").transform.Find("Text").GetComponent<Text>();
			//提交
			CanvasRateScp canvasRateScp = transform.parent.parent.GetComponent<CanvasRateScp> ();
			canvasRateScp.ShowCommentConfirm ();
			//回撤
			Transform commentImage = transform.parent;
			commentImage.gameObject.SetActive (false);
		}
	}
}
