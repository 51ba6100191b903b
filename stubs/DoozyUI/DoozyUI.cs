// Stand-in for DoozyUI (UIElement, UIManager): showing or hiding an element switches its GameObject active (an animated hide
// after a frame of out animation, an animated show finishes after a frame of in animation), records its visibility at once and raises its animation events.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName = "";
        public string elementCategory = UIManager.DEFAULT_CATEGORY_NAME;
        public bool disableWhenHidden = true;
        public UnityEvent OnInAnimationsStart = new UnityEvent();
        public UnityEvent OnInAnimationsFinish = new UnityEvent();
        public UnityEvent OnOutAnimationsStart = new UnityEvent();
        public UnityEvent OnOutAnimationsFinish = new UnityEvent();

        bool? visible;

        // Every element made (added or copied), so that UIManager finds elements by name without
        // going through the whole scene at each call.
        internal static readonly System.Collections.Generic.List<UIElement> All = new System.Collections.Generic.List<UIElement>();

        public UIElement() { All.Add(this); }

        internal override void ResetForClone(GameObject go)
        {
            base.ResetForClone(go);
            All.Add(this);
            OnInAnimationsStart = new UnityEvent(); OnInAnimationsFinish = new UnityEvent();
            OnOutAnimationsStart = new UnityEvent(); OnOutAnimationsFinish = new UnityEvent();
            hiding = null;
        }
        public bool isVisible { get { return visible ?? gameObject.activeSelf; } }

        public void Show(bool instantAction)
        {
            // Showing a shown element plays nothing again.
            if (visible == true && hiding == null && gameObject.activeSelf) return;
            visible = true;
            if (hiding != null) { StopCoroutine(hiding); hiding = null; }
            gameObject.SetActive(true);
            OnInAnimationsStart.Invoke();
            // An animated show plays its in animation for a frame before it finishes.
            if (!instantAction && gameObject.activeInHierarchy) { StartCoroutine(FinishShow()); return; }
            OnInAnimationsFinish.Invoke();
        }

        System.Collections.IEnumerator FinishShow()
        {
            yield return null;
            if (visible == true) OnInAnimationsFinish.Invoke();
        }

        public void Hide(bool instantAction) { Hide(instantAction, disableWhenHidden); }
        public void Hide(bool instantAction, bool shouldDisable)
        {
            // Hiding a hidden (or hiding) element plays nothing again.
            if (visible == false && (hiding != null || !gameObject.activeSelf)) return;
            visible = false;
            OnOutAnimationsStart.Invoke();
            if (hiding != null) { StopCoroutine(hiding); hiding = null; }
            // An animated hide plays its out animation for a frame before the object is switched off.
            if (!instantAction && shouldDisable && gameObject.activeInHierarchy) { hiding = StartCoroutine(FinishHide()); return; }
            if (shouldDisable) gameObject.SetActive(false);
            OnOutAnimationsFinish.Invoke();
        }

        Coroutine hiding;
        System.Collections.IEnumerator FinishHide()
        {
            yield return null;
            hiding = null;
            gameObject.SetActive(false);
            OnOutAnimationsFinish.Invoke();
        }
    }

    public static class UIManager
    {
        public const string DEFAULT_CATEGORY_NAME = "Uncategorized";
        const string SoundKey = "soundState";

        public static bool isSoundOn { get; set; } = true;

        public static UIElement[] GetUiElements(string elementName, string elementCategory = null)
        {
            UIElement.All.RemoveAll(e => e.isDestroyed);
            return UIElement.All.FindAll(e => e.elementName == elementName && (elementCategory == null || e.elementCategory == elementCategory)
                && !EngineLoop.IsAsset(e.gameObject)).ToArray();
        }

        public static void ShowUiElement(string elementName, bool instantAction = false) { foreach (var e in GetUiElements(elementName)) e.Show(instantAction); }
        public static void HideUiElement(string elementName, bool instantAction = false) { foreach (var e in GetUiElements(elementName)) e.Hide(instantAction); }

        // The sound state is kept in PlayerPrefs (1 = on, the default).
        public static void SoundCheck() { isSoundOn = PlayerPrefs.GetInt(SoundKey, 1) == 1; }
        public static void ToggleSound() { isSoundOn = !isSoundOn; PlayerPrefs.SetInt(SoundKey, isSoundOn ? 1 : 0); }
    }
}
