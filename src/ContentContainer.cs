using System;

// A container filled once from its table. The first line names the table's items (its non-empty
// cells), and LoadContent gets those names with every line of the table.
public abstract class ContentContainer
{
    protected string contentName;
    private bool init;

    public void Load()
    {
        if (init)
        {
            return;
        }
        string data = ContentManager.LoadContentRemote(contentName);
        if (string.IsNullOrEmpty(data))
        {
            data = ContentManager.LoadContent(contentName);
        }
        string[] lines = data.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
        LoadContent(lines[0].Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries), lines);
        init = true;
    }

    protected abstract void LoadContent(string[] count, string[] lines);
}
