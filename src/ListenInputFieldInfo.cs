/*
 * Tracks the text of an input field and, when the continue button is clicked, parses it into
 * UIFitValue, a static reactive property shared by every instance and every subscriber.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;

public class ListenInputFieldInfo : MonoBehaviour
{
    public InputField MInputField;
    public Button ContinueBtn;
    public static ReactiveProperty<int> UIFitValue = new ReactiveProperty<int>();
    private string mChangeValue;
    void Start()
    {
        // Every keystroke and the end of editing both store the latest text, so the click reads
        // whatever was typed last.
        MInputField.GetComponent<InputField>().onValueChanged.AddListener(Changing);
        MInputField.onEndEdit.AddListener(EndDitor);

        ContinueBtn.ButtonAddListener(() =>
        {
            UIFitValue.Value = mChangeValue.TryParseInt();
        });
    }

    private void EndDitor(string arg0)
    {
        mChangeValue = arg0;
    }

    private void Changing(string arg0)
    {
        mChangeValue = arg0;
    }
}
