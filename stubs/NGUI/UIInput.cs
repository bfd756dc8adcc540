// Stand-in for NGUI's UIInput: a text field. Setting value updates its label (which shows the
// default text when the value is empty) and runs the onChange EventDelegates with UIInput.current
// set; Submit() (also Return pressed while it is selected) runs onSubmit. A click selects it.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public Validation validation = Validation.None;
    public KeyboardType keyboardType = KeyboardType.Default;
    public int characterLimit;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = string.Empty;
    [SerializeField] protected string mDefaultText = string.Empty;
    bool mDoInit = true;

    void Init()
    {
        if (!mDoInit) return;
        mDoInit = false;
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
        UpdateLabel();
    }

    void Start() { Init(); }

    public string defaultText
    {
        get { Init(); return mDefaultText; }
        set { Init(); mDefaultText = value ?? string.Empty; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            Init();
            value = value ?? string.Empty;
            // Only characterLimit is applied in this stub and validation is ignored; NGUI's setter
            // also drops characters that the chosen Validation rejects.
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (mValue == value) return;
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    [System.Obsolete] public string text { get { return value; } set { this.value = value; } }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (!value) { if (isSelected) UICamera.selectedObject = null; }
            else UICamera.selectedObject = gameObject;
        }
    }

    protected void ExecuteOnChange()
    {
        if (current == null && EventDelegate.IsValid(onChange))
        {
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    public void Submit()
    {
        if (!gameObject.activeInHierarchy || current != null) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = null; }
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        string shown = string.IsNullOrEmpty(mValue) ? mDefaultText : inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        label.text = shown;
    }

    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }

    protected virtual void OnDisable()
    {
        if (selection == this) selection = null;
    }

    void Update()
    {
        // Only Return and keypad Enter are read in this stub; NGUI's UIInput also types characters
        // and editing keys into value while it is selected.
        if (isSelected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) Submit();
    }
}
