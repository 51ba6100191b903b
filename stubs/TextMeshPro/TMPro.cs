// Stand-in for TextMesh Pro (namespace TMPro): text components and an input field that keep their values; nothing is rendered.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        string value = "";
        public virtual string text { get { return value; } set { this.value = value ?? ""; } }
        public float fontSize { get; set; } = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        string value = "";
        public string text
        {
            get { return value; }
            set { var before = this.value; SetTextWithoutNotify(value); if (this.value != before) onValueChanged.Invoke(this.value); }
        }
        public void SetTextWithoutNotify(string input)
        {
            input = input ?? "";
            if (characterLimit > 0 && input.Length > characterLimit) input = input.Substring(0, characterLimit);
            value = input;
            if (textComponent != null) textComponent.text = input;
        }
        public int characterLimit { get; set; }
        public TMP_Text textComponent { get; set; }
        public bool isFocused { get; private set; }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SelectionEvent onSelect { get; set; } = new SelectionEvent();
        public SelectionEvent onDeselect { get; set; } = new SelectionEvent();
        internal override void ResetForClone(GameObject go)
        {
            base.ResetForClone(go);
            onValueChanged = new OnChangeEvent(); onEndEdit = new SubmitEvent(); onSubmit = new SubmitEvent();
            onSelect = new SelectionEvent(); onDeselect = new SelectionEvent(); isFocused = false;
        }
        public override void Select() { base.Select(); ActivateInputField(); }
        /// <summary>
        /// Focus is set and onSelect raised at once, and nothing here clears isFocused again,
        /// whereas in TextMesh Pro the field loses focus when deselected.
        /// </summary>
        public void ActivateInputField() { if (isFocused) return; isFocused = true; onSelect.Invoke(value); }
    }
}
