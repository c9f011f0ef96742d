/*
 * Slides the settings panel between its starting position and the position of the
 * SudokuCalendarShow object. Show and Hide only set a direction, and Update moves the panel each
 * frame at a speed that completes the trip in about 0.3 seconds, snapping to the target within 1%
 * of the distance. Start also localizes the return button's text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Sudoku {
    public class SudokuSettingScp : MonoBehaviour {
        private Vector3 positionHide;
        private Vector3 positionShow;
        private bool isShow;
        private int moveStatus;
        private float moveSpeed;
        private float moveDistance;

        private void Start() {
            positionHide = transform.position;
            positionShow = GameObject.Find("SudokuCalendarShow").transform.position;
            moveDistance = Vector3.Distance(positionShow, positionHide);
            moveSpeed = moveDistance / 0.3f;

            Language.LanguageBase.SetLanguage_Text(transform.Find("ReturnButton").Find("Text"));
        }

        private void Update() {
            // moveStatus is 1 to show, -1 to hide and 0 when idle.
            if (moveStatus != 0) {
                Vector3 positionTo = moveStatus > 0 ? positionShow : positionHide;
                if (Vector3.Distance(transform.position, positionTo) < moveDistance / 100) {
                    transform.position = positionTo;
                    moveStatus = 0;
                } else {
                    float distance = moveSpeed * Time.deltaTime;
                    transform.position = Vector3.MoveTowards(transform.position, positionTo, distance);
                }
            }
        }

        public bool IsShow() {
            return isShow;
        }

        public void Show() {
            // A repeated Show or Hide call does nothing, because isShow guards each direction.
            if (!IsShow()) {
                moveStatus = 1;
                isShow = true;
            }
        }

        public void Hide() {
            if (IsShow()) {
                moveStatus = -1;
                isShow = false;
            }
        }

        IEnumerator MoveCoroutine(Vector3 positionTo) {
            float timeCost = 0.5f;
            Vector3 positionFrom = transform.position;
            for (float theta = 0; theta <= Mathf.PI / 2; ) {
                float ratio = Mathf.Sin(theta);
                transform.position = Vector3.Lerp(positionFrom, positionTo, ratio);
                float delta = Mathf.PI / (timeCost / Time.deltaTime);
                theta += delta;
                yield return new WaitForSeconds(Time.deltaTime);
            }
            transform.position = positionTo;
        }
    }
}
