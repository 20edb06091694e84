/// <summary>
/// Callbacks for a GUI element when it is shown and when it is hidden.
/// </summary>
public interface IGuiControl
{
    void OnShow();
    void OnHide();
}
