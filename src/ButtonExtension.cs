/// <summary>
/// Adds a click listener to a button that runs the given action and then plays the "Click" sound; a
/// null button is ignored.
/// </summary>
public static class ButtonExtension
{
    // 添加点击事件，并且加上音乐效果
    public static void ButtonAddListener(this UnityEngine.UI.Button mBtn, UnityEngine.Events.UnityAction mUnityAction)
    {
        if (mBtn == null) return;
        mUnityAction += delegate { AudioController.Play("Click"); };
        mBtn.onClick.AddListener(mUnityAction);
    }
}
