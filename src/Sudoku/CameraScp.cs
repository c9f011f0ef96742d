/*
 * Converts between world coordinates and screen pixels with the Camera on this object. The camera
 * is fetched in Awake, so the methods work when called from other scripts' Start.
 */
using UnityEngine;

namespace Sudoku
{
    using GAMEMODE = home.GameStarterScp.GAMEMODE;
    public class CameraScp : MonoBehaviour {
		private Camera __camera;
		void Awake(){
			__camera = GetComponent<Camera> ();
		}
		//输入世界坐标，输出屏幕像素点[0,0][W,H]
		public Vector2 GetPositionInScreen(Vector3 position){
			Vector3 v = __camera.WorldToScreenPoint (position);
			// The depth returned by WorldToScreenPoint is dropped.
			return new Vector2 (v.x, v.y);
		}
		//输入屏幕像素坐标，输出世界坐标
		public Vector3 GetPositionInWorld(float widthScreen, float heightScreen){
			// Depth 10 places the result 10 world units in front of the camera; the Vector2
			// overload below uses depth 0 instead.
			return __camera.ScreenToWorldPoint (new Vector3 (widthScreen, heightScreen, 10f));
		}
		//输入屏幕像素坐标，输出世界坐标
		public Vector3 GetPositionInWorld(Vector2 screenPosition){
			Vector3 v = new Vector3 (screenPosition.x, screenPosition.y, 0f);
			return __camera.ScreenToWorldPoint (v);
		}
	}
}
