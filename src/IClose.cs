// A window the back button can close.
public interface IClose
{
    void Close();
}
