using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace dorteDex
{
    public static class Extensions
    {
        /// <summary>
        /// The button presses in and back, then the action runs.
        /// </summary>
        public static void Click(this Button button, Action action)
        {
            button.transform.DOScale(0.9f, 0.1f).SetLoops(2, LoopType.Yoyo).OnComplete(() => action());
        }

        public static void Hide(this MonoBehaviour mono)
        {
            mono.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the object; a given content pops in from nothing.
        /// </summary>
        public static void Show(this MonoBehaviour mono, Transform content = null)
        {
            mono.gameObject.SetActive(true);
            if (content == null)
            {
                return;
            }
            content.localScale = Vector3.zero;
            content.DOScale(1f, 0.3f);
        }

        public static void ChangeSprite(this Button button, Sprite sprite)
        {
            button.GetComponent<Image>().sprite = sprite;
        }
    }
}
