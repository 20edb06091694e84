/// <summary>
/// Abstract base for data containers that load their content through Load and keep an init flag.
/// </summary>
public abstract class BaseSOContainer
{
	protected string contentName;
	protected bool init;

	public BaseSOContainer()
	{
		init = false;
	}

	public abstract void Load();
}
